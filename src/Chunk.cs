using System;
using System.Collections.Generic;

/// <summary>
/// A stretch of track CHUNK_DEPTH units of z deep. Its definition is plain text: one
/// UnitStateType name a line, one line for each unit.
/// </summary>
public class Chunk {
	public const int CHUNK_DEPTH = 10;

	public enum UnitStateType {
		normal,
		log,
		zombie
	}

	public class UnitState {
		public UnitStateType type;

		public UnitState() {
		}

		public UnitState(UnitStateType type) {
			this.type = type;
		}
	}

	/// <summary>
	/// Each id is parsed once and kept.
	/// </summary>
	private static Dictionary<int, Chunk> chunks = new Dictionary<int, Chunk>();
	private UnitState[] units = new UnitState[CHUNK_DEPTH];

	public static Chunk attainChunk(int id, string definition) {
		Chunk ret;
		if (!chunks.TryGetValue(id, out ret)) {
			ret = new Chunk();
			string[] lines = definition.Trim().Split('\n');
			for (int i = 0; i < CHUNK_DEPTH; i++) {
				ret.units[i] = new UnitState((UnitStateType)Enum.Parse(typeof(UnitStateType), lines[i].Trim()));
			}
			chunks[id] = ret;
		}
		return ret;
	}

	public UnitState getUnitState(int index) {
		return units[index];
	}
}
