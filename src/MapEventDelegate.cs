/// <summary>
/// Base class for map listeners. Every callback is a virtual no-op: the player's map part or chunk
/// changing, and map parts or their chunks loading or unloading. A subclass overrides only the
/// events it needs.
/// </summary>
public abstract class MapEventDelegate {

	protected MapEventDelegate() {
	}

	public virtual void onPlayerMapPartChanged(int mapPart, MBMapManager.MapPart part) {
	}
	public virtual void onPlayerMapChunkChanged(int mapChunk, Chunk chunk) {
	}
	public virtual void onMapPartLoaded(int mapPart, MBMapManager.MapPart part) {
	}
	public virtual void onMapPartUnloaded(int mapPart, MBMapManager.MapPart part) {
	}
	public virtual void onMapPartChunkLoaded(int mapPart, MBMapManager.MapPart part, int chunkId, int mapPartChunkIdx) {
	}
	public virtual void onMapPartChunkUnloaded(int mapPart, MBMapManager.MapPart part, int chunkId, int mapPartChunkIdx) {
	}
}
