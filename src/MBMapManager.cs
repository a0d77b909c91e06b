/*
 * Streams the level along Z as MapPart objects, each filled from mbChunkCache using the level's
 * list of chunk ids. Start reads level 0 and loads part 0. From the first Update, one timer
 * unloads the part behind the player and loads the next ten, and another tells registered
 * MapEventDelegates about part and chunk changes. The player's integer Z is broadcast each frame
 * it changes. Unloaded parts go to a pool for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MBMapManager : BaseMonoBehaviour {
	private static readonly int CHUNK_DEPTH = Chunk.CHUNK_DEPTH;
	private static readonly int MAP_PART_CHUNK_LENGTH = 1; // CHUNK_DEPTH blocks deep
	/// <summary>
	/// With one chunk per part, a part is exactly CHUNK_DEPTH units long and part and chunk
	/// boundaries coincide.
	/// </summary>
	public static readonly int MAP_PART_LENGTH = MAP_PART_CHUNK_LENGTH * CHUNK_DEPTH;	
	private static readonly int MAP_PART_ORIGIN_OFFSET = 0;
	private static readonly int PRELOAD_BOUNDARY = MAP_PART_LENGTH/2; 
	private static readonly int MAPPARTS_TO_LOAD_AHEAD = 10;
	private static Chunk.UnitState NORMALSTATE = new Chunk.UnitState();
									
	public MBChunk[] mbChunkCache;
				
	int currentLevel = 0;
	int knownLevel = -1;
	int[] levelChunkIds = null;
	public TextAsset[] levels;
			
	private Queue mapPartPool = new Queue ();
	private ArrayList mapPartsLoaded = new ArrayList();
	
	private MBGameGraph game;
	private MBPlayerCtrl player;
	#region MapEvents
	// this is an Observable class
	// Gameplay classes can register
	// events are called when things change
		
	List<MapEventDelegate> mapDelegates = new List<MapEventDelegate> ();
	
	#endregion
	
	private bool firstUpdate = true;
	private int  lastPlayerZ = -1;
	private int lastPartNumber = -9999;
	private int lastChunkNumber = -9999;
	/// <summary>
	/// loadPart indexes levelChunkIds, so the level is read first. knownLevel stays -1, so the
	/// first updateTimed reads the level again.
	/// </summary>
	void  Start (){
		game = MBGameGraph.getInstance();
		player = this.game.getPlayerCtrl();
		doLevelChange(knownLevel, currentLevel);
		loadPart(0);
	}
	
	void Update () {
		// The timers start on the first frame: the loader runs every 0.5 s and the notifier every
		// 0.1 s.
		if(firstUpdate) {
			this.firstUpdate = false;
			InvokeRepeating ("updateTimed", 0f, .100f);	
			InvokeRepeating ("updateTimedLoadingUnloadingOfMapParts", 0f, .500f);
		} 		
		
		int playerZ = (int) player.getZ ();
		// World Z needs to be an int for reliability, set here
		if(lastPlayerZ != playerZ) {
			Broadcast.playerZintChanged(playerZ);
			lastPlayerZ = playerZ;
		}
	}
	
	/// <summary>
	/// Only the part just behind the player is dropped. For example, standing in part 5 unloads
	/// part 4 and loads any of parts 6 to 15 that are missing; the player's own part is not loaded
	/// here.
	/// </summary>
	private void updateTimedLoadingUnloadingOfMapParts() {
		int playerZ = (int) player.getZ ();
		int partNumber = getPartNumber (playerZ);
		if(isPartLoaded(partNumber-1)) {
			unloadPart(partNumber-1);
		}	
		for(int i=1; i <= MAPPARTS_TO_LOAD_AHEAD; i++) {
			if(!isPartLoaded(partNumber + i)) {
				loadPart (partNumber + i);
			}	
		}
	}
	
	private void updateTimed () { 
		if(currentLevel != knownLevel) {
			doLevelChange(knownLevel, currentLevel);
			knownLevel = currentLevel;
		}
		
		int playerZ = (int) player.getZ ();
		int partNumber = getPartNumber (playerZ);
		
		// The first tick always notifies, because lastPartNumber starts at -9999.
		if(lastPartNumber != partNumber) {
			lastPartNumber = partNumber;	
			MBMapManager.MapPart mapPart = this.getMapPart (partNumber);
			for(int j=0; j < mapDelegates.Count; j++) {
				mapDelegates[j].onPlayerMapPartChanged(partNumber, mapPart);
			}
		}
		
		// With one chunk per part this index is always 0, so this notification fires only on the
		// first tick.
		int mapChunkNumber = getChunkMapPartIndexfromPlayerZ(playerZ);
		// alert when changing chunks
		if(lastChunkNumber != mapChunkNumber) {
			lastChunkNumber = mapChunkNumber;
			Chunk chunk = getChunkAtPlayer(playerZ);
			for(int j=0; j < mapDelegates.Count; j++) {
				mapDelegates[j].onPlayerMapChunkChanged(mapChunkNumber, chunk);
			}
		}
	}
	

	private void doLevelChange(int prevLevel, int nextLevel) {
		try {
			//	10 Chunks per level
			string chunkList = levels[nextLevel].text;
			// Blank lines are skipped and keep 0 in their slot. A missing level or a bad number is
			// logged rather than thrown.
			string[] keys = chunkList.Split ("\n"[0]);
			levelChunkIds = new int[(keys.Length)];
	
			for(int i=0; i < keys.Length; i++) {
				string idString = keys[i];
				if(idString.Length == 0) {
					continue;	
				}
				
				int chunkId = int.Parse (idString);		
				levelChunkIds[i] = chunkId;
			}
		} catch(System.Exception e) {
			Debug.LogException(e);
		}
		
	}
	
	private bool needNextPartLoaded(int currentPartNum) {
		if(getPlayerDistanceFromLoadBoundary() <= 0 && !isPartLoaded(currentPartNum+1)) {
			return true;	
		}
		return false;
	}
	
	private void loadPart (int partNum) {
		MBMapManager.MapPart mapPart = null;
		if(mapPartPool.Count == 0) {
			mapPart = new MBMapManager.MapPart ();
		} else {
			mapPart = (MBMapManager.MapPart) mapPartPool.Dequeue();
		}
		mapPart.init(partNum);
				
		for(int i = 0; i < MAP_PART_CHUNK_LENGTH; i ++) {
			// Picks the slot by part number modulo 10, so the sequence repeats every ten parts:
			// part 23 uses slot 3.
			int mapPartNum = mapPart.getPartNum() % 10;
			mapPart.addChunk(this.mbChunkCache[this.levelChunkIds[mapPartNum]]);
			
			
			for(int j=0; j < mapDelegates.Count; j++) {
				mapDelegates[j].onMapPartChunkLoaded(partNum, mapPart, mapPartNum, i);
			}
		}
				
		for(int j=0; j < mapDelegates.Count; j++) {
			mapDelegates[j].onMapPartLoaded(partNum, mapPart);
		}

		
		// draw swaps the cached prefab for a placed copy, so only that copy is destroyed later.
		// The part is recorded as loaded after the delegates have seen it.
		mapPart.draw();
		mapPartsLoaded.Add(mapPart);		
	}
	
	private void unloadPart (int partNum) {
		for(int i=0; i < mapPartsLoaded.Count; i++) {
			MBMapManager.MapPart mapPart = (MBMapManager.MapPart) mapPartsLoaded[i];
			if(mapPart.getPartNum() == partNum) {
				for(int j=0; j < MAP_PART_CHUNK_LENGTH; j ++) {
					int mapPartNum = mapPart.getPartNum() % 10;
					for(int k=0; k < mapDelegates.Count; k++) {
						mapDelegates[k].onMapPartChunkUnloaded(partNum, mapPart, mapPartNum, j);
					}
				}
								
				// Delegates hear of the unload before clear destroys the chunk objects, so they
				// can still read them.
				for(int k=0; k < mapDelegates.Count; k++) {
					mapDelegates[k].onMapPartUnloaded(partNum, mapPart);
				}
				mapPartsLoaded.Remove(mapPart);
				mapPartPool.Enqueue(mapPart);
				mapPart.clear();
				break;
			}
		}	
	}

	private bool isPartLoaded (int partNum) {
		return getMapPart(partNum) != null;
	}
	
	private MBMapManager.MapPart getMapPart (int partNum) {
		for(int i=0; i < mapPartsLoaded.Count; i++) {
			MBMapManager.MapPart mapPart = (MBMapManager.MapPart) mapPartsLoaded[i];
			if(mapPart.getPartNum() == partNum) {
				return mapPart;	
			}
		}
		return null;		
	}
	
	private int getPartNumber(int z) {
		// Integer division: with a depth of 20, z = 45 is part 2 and z = 0 to 19 is part 0.
		return (z + MAP_PART_ORIGIN_OFFSET)/ MAP_PART_LENGTH;
	}
		
	private int getPlayerDistanceFromLoadBoundary () {
		int playerZ = (int)(player.getZ () + MAP_PART_ORIGIN_OFFSET) % MAP_PART_LENGTH;		
		return 	MAP_PART_LENGTH - PRELOAD_BOUNDARY - playerZ;
	}
		
	/*
	 * This is the center of the MapPart only
	 */
	public Chunk getChunkAtPlayer (int z) {
		// If the part holding z is not loaded, getMapPart returns null and this throws;
		// getUnitStateAtPlayer catches that.
		int partNumber = getPartNumber(z);
		MBMapManager.MapPart mapPart = getMapPart(partNumber);
		int chunkPartIndex = getChunkMapPartIndexfromPlayerZ(z);
		MBChunk mapChunk = mapPart.getChunkAt(chunkPartIndex);
		return mapChunk.chunk; 
	}
	
	public int getChunkMapPartIndexfromPlayerZ(int playerZ) {
		// zero index inside this map part
		return (playerZ % MAP_PART_LENGTH) / CHUNK_DEPTH;
	}
	
	public Chunk.UnitState getUnitStateAtPlayer (int z) {
		try {
			Chunk chunk = getChunkAtPlayer(z);
			// Example: with a depth of 20, z = 45 gives unit 5. Any failure is logged and the
			// shared default state is returned.
			int chunkIndex = z % CHUNK_DEPTH;
			return chunk.getUnitState (chunkIndex);
		} catch(System.Exception e) {
			Debug.LogException(e);
		}
		return MBMapManager.NORMALSTATE;
	}
	
	public void addMapEventDelegate (MapEventDelegate med) {
		mapDelegates.Add(med);
	}
	
	/// <summary>
	/// A pooled run of chunks starting at partNum * MAP_PART_LENGTH. init resets it for reuse, and
	/// addChunk fills it in order.
	/// </summary>
	public class MapPart {
		private int length = 0;
		private int start;
		private bool drawn = false;
		private MBChunk[] chunks;
		private int partNum;
		
		public MapPart () { 
			chunks = new MBChunk[MBMapManager.MAP_PART_CHUNK_LENGTH];
		}
		
		public void init(int mapPartNum) {
			this.partNum = mapPartNum;
			start = MBMapManager.MAP_PART_LENGTH * mapPartNum;
			drawn = false;
			length = 0;
		}
		
		/// <summary>
		/// Destroys the drawn copies and empties their slots; length is left as it is until the
		/// next init.
		/// </summary>
		public void clear() {
			for(int i=0; i < length; i++) {
				MBChunk mbChunk = chunks[i];
				chunks[i] = null;
				GameObject.Destroy(mbChunk.gameObject);
				GameObject.Destroy(mbChunk);
			}
		}
		
		public int getLength () {
			return this.length;	
		}
		
		public int getStartZ () {
			return this.start;	
		}
		
		public int getEndZ () {
			return this.start + MBMapManager.MAP_PART_LENGTH;	
		}
		
		
		public void addChunk(MBChunk chunk) {
			chunks[length++] = chunk;
		}
		
		public int getPartNum() {
			return partNum;
		}
		
		public MBChunk getChunkAt (int index) {
			return chunks[index];	
		}
		
		public int getChunkPositionZ(int chunkIndex) {
			return getStartZ () + MBMapManager.CHUNK_DEPTH * chunkIndex;	
		}
			
		public void draw() {
			if(drawn) { return; }
		
			for(int i=0; i < length; i++){
				// Replaces each cached chunk with an instance placed at start + i * CHUNK_DEPTH
				// along Z, keeping the prefab's X and Y. The drawn flag stops this from running
				// twice.
				chunks[i] = (MBChunk) GameObject.Instantiate(chunks[i]);
				GameObject go = chunks[i].gameObject;
				Vector3 position = go.transform.position;
				position.z = start + i * MBMapManager.CHUNK_DEPTH + MAP_PART_ORIGIN_OFFSET;
				go.transform.position = position;
			}
			this.drawn = true;
		}
	}
}
