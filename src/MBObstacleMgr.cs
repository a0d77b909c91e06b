/*
 * Spawns obstacles and zombies along the track as the map manager loads map parts and their
 * chunks, and recycles them on unload. Start registers a nested delegate with the map manager, and
 * that delegate's callbacks drive all placement. A chunk load may put one obstacle on the track
 * centre line, and a map part load from part 5 on may put zombies beside the track. Unloaded
 * objects are deactivated and queued for reuse. A shared dictionary keyed by z records what
 * occupies each position, so zombies are not placed on a z that already holds something.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MBObstacleMgr : BaseMonoBehaviour
{
	public class ObstacleMapEventDelegate : MapEventDelegate
	{
		static int MIN_NUM_ZOMBIES                       = 0;
		/// <summary>
		/// Lateral distance range for zombies, in whole units after truncation; the upper bound is
		/// also each zombie's walk distance.
		/// </summary>
		static float MIN_DIST_TO_TRACK                   = 1;
		static float MAX_DIST_FROM_TRACK                 = 5;
		static int MAX_NUM_ZOMBIES                       = 3;
		static int BEGIN_ZOMBIES_MAPPART                 = 5;
		/// <summary>
		/// Sentinel meaning no free z was found for a zombie.
		/// </summary>
		static int INVALID_OBSTACLE_ZPOS                 = -1;
		
		MBGameGraph game;
		
		/// <summary>
		/// Deactivated zombies waiting for reuse; attainZombie drains this before it instantiates a
		/// new one.
		/// </summary>
		Queue zombiePool                                 = new Queue();
		Dictionary<int, List<MBZombieCtrl>> zombiesByMapPart = new Dictionary<int, List<MBZombieCtrl>>(); // map part => objects in that part

		Queue obstaclePool                                      = new Queue();
		Dictionary<int, List<MBObstacleCtrl>> obstaclesByMapPart = new Dictionary<int, List<MBObstacleCtrl>>(); // map part => objects in that part
		
		/// <summary>
		/// Filled by both obstacle and zombie placement, and emptied only per map part in
		/// onMapPartUnloaded over that part's z range.
		/// </summary>
		Dictionary<int, Chunk.UnitStateType> obstacleLocation   = new Dictionary<int, Chunk.UnitStateType>(); // map from z => state
		
		public ObstacleMapEventDelegate()
		{
			game = MBGameGraph.getInstance();
		}

		public override void onMapPartChunkLoaded( int mapPart, MBMapManager.MapPart part, int chunkId, int mapPartChunkIdx ) 
		{
			// An obstacle is placed when the roll reaches the game's no-obstacle chance, so a
			// higher chance gives fewer obstacles.
			float chance = UTL.rand( 0.0f, 1.0f );
			
			if( chance >= game.getChanceOfNoObstacle() )
			{
				// The obstacle sits 5 units past the chunk's start z at x = 0, and its z is
				// recorded as a log so later zombie placement skips it.
				int zPos                    = part.getChunkPositionZ( mapPartChunkIdx ) + 5;
				MBObstacleCtrl obstacle     = attainObstacle( 0, 0, zPos );
				obstacle.gameObject.SetActive( true );
				attainMapPartObstacles( mapPart ).Add( obstacle );
				obstacleLocation.Add( zPos, Chunk.UnitStateType.log );
			}
		}
		
		public override void onMapPartChunkUnloaded( int mapPart, MBMapManager.MapPart part, int chunkId, int mapPartChunkIdx )
		{
			try
			{
				// Obstacles are grouped by map part, not by chunk, so unloading any one chunk
				// pools every obstacle of that part. A part with no list gets an empty one created
				// and then removed again.
				List<MBObstacleCtrl> obstacles = attainMapPartObstacles ( mapPart );
				int numObstacles               = obstacles.Count;
				if( numObstacles > 0 )
				{
					for( int i = 0; i < numObstacles; i++ )
					{
						obstacles[i].gameObject.SetActive( false );
						obstaclePool.Enqueue( obstacles[i] );
					}
				}
				// Dropping the list lets obstacles from later chunks of the same part start a
				// fresh list.
				obstaclesByMapPart.Remove( mapPart );
			}
			catch( Exception ex )
			{
				Debug.LogException( ex );
			}
		}
		
		public override void onMapPartLoaded( int mapPartNum, MBMapManager.MapPart part ) 
		{
			try
			{
				// Parts numbered below BEGIN_ZOMBIES_MAPPART get no zombies.
				if( mapPartNum >= BEGIN_ZOMBIES_MAPPART )
				{
					int startZ    = part.getStartZ();
					int endZ      = part.getEndZ();
					int numZombie = UTL.rand( MIN_NUM_ZOMBIES, MAX_NUM_ZOMBIES );
					for( int i = 0; i < numZombie; i++ )
					{
						int newZ = INVALID_OBSTACLE_ZPOS;
						// Tries up to 5 random z values. If all are occupied, this zombie is
						// skipped, so a part can end up with fewer than numZombie zombies.
						for( int j = 0; j < 5; j++ )
						{
							int tmpZ           = UTL.rand( startZ, endZ );
							// TryGetValue resets the out value to the default on a miss, and the
							// default state is normal, so a free z reads as normal.
							Chunk.UnitStateType tmpVal = Chunk.UnitStateType.normal;
							obstacleLocation.TryGetValue( tmpZ, out tmpVal );
							
							if( tmpVal == Chunk.UnitStateType.normal )
							{
								newZ = tmpZ;
								break;
							}
						}
						if( newZ != INVALID_OBSTACLE_ZPOS )
						{
							// The side is picked at random, -1 or +1, and the y rotation is
							// mirrored to match it.
							int randSide     = UnityEngine.Random.Range(0,2) == 0 ? -1 : 1;
							int rotY         = (randSide == -1) ? 90 : -90;
							// The float range is truncated, so 1 to just under 5 gives 1 to 4. For
							// example, 3.7 on side -1 gives x = -3.
							int startX       = ((int)UnityEngine.Random.Range( MIN_DIST_TO_TRACK, MAX_DIST_FROM_TRACK ))*randSide;
							int startY       = 0;
							// The z is recorded before spawning, so later zombies in this same
							// part avoid it.
							obstacleLocation.Add( newZ, Chunk.UnitStateType.zombie );
							MBZombieCtrl zombie = attainZombie( startX, startY, newZ, rotY );
							zombie.setWalkDistance( MAX_DIST_FROM_TRACK );
							attainMapPartZombies( mapPartNum ).Add( zombie );
						}
					}
				}
			}
			catch( Exception ex )
			{
				Debug.LogError( ex );
			}
		}	
		
		public override void onMapPartUnloaded( int mapPartNum, MBMapManager.MapPart part )
		{
			try
			{
				// attainMapPartZombies creates an empty list if none exists, so a part that got no
				// zombies still passes through this safely.
				List<MBZombieCtrl> zombies = attainMapPartZombies( mapPartNum );
				int numZombies             = zombies.Count;
				if( numZombies > 0 )
				{
					for( int i = 0; i < numZombies; i++ )
					{
						zombies[i].gameObject.SetActive( false );
						zombiePool.Enqueue( zombies[i] );
					}
					zombies.Clear();
				}
				zombiesByMapPart.Remove( mapPartNum );
			}
			catch( Exception ex )
			{
				Debug.LogException( ex );
			}
			
			// Frees every z in [startZ, endZ), covering obstacle and zombie entries alike. endZ
			// itself is not removed.
			for( int i = part.getStartZ(); i < part.getEndZ(); i++ )
			{
				obstacleLocation.Remove( i );
			}
		}

		public override void onPlayerMapPartChanged( int mapPart, MBMapManager.MapPart part )
		{
		}

		public override void onPlayerMapChunkChanged( int mapChunk, Chunk chunk )
		{
		}		
		
		private MBZombieCtrl attainZombie( int x, int y, int z, int yRot )
		{
			MBZombieCtrl ret = null;
			try
			{
				// If the pool is empty, a random prefab is instantiated. Otherwise a pooled zombie
				// is reactivated. Position and rotation are set either way, because a pooled
				// zombie keeps its old transform.
				if( zombiePool.Count <= 0 )
				{
					MBZombieCtrl[] prefabs = game.getZombiePrefabs();
					int randNum            = UnityEngine.Random.Range(0,prefabs.Length);
					ret                    = (MBZombieCtrl)MBZombieCtrl.Instantiate( prefabs[randNum] ); // make a new zombie
				}
				else
				{
					ret = (MBZombieCtrl)zombiePool.Dequeue();
					ret.gameObject.SetActive( true );
				}
				
				ret.setPosition( x, y, z );
				ret.setRotation( yRot );
			}
			catch( Exception ex )
			{
				Debug.LogException( ex );
				Debug.LogError( "You probably forgot to assign the zombie prefabs to the __ROOT" );
			}
			return ret;
		}
		
		private MBObstacleCtrl attainObstacle( int x, int y, int z )
		{
			MBObstacleCtrl ret = null;
			try
			{
				// Same pool-or-instantiate pattern as attainZombie, with position only.
				if( obstaclePool.Count <= 0 )
				{
					MBObstacleCtrl[] prefabs = game.getObstaclePrefabs();
					int randNum              = UnityEngine.Random.Range(0,prefabs.Length);
					ret                      = (MBObstacleCtrl)MBObstacleCtrl.Instantiate( prefabs[randNum] ); // make a new obstacle
				}
				else
				{
					ret = (MBObstacleCtrl)obstaclePool.Dequeue();
					ret.gameObject.SetActive( true );
				}
				
				ret.setPosition( x, y, z );
			}
			catch( Exception ex )
			{
				Debug.LogException( ex );
			}
			return ret;
		}
		
		/// <summary>
		/// Creates and stores the list on first use, so callers can Add to the result directly.
		/// </summary>
		private List<MBZombieCtrl> attainMapPartZombies( int mapPartNum )
		{
			List<MBZombieCtrl> ret = null;
			try
			{
				zombiesByMapPart.TryGetValue( mapPartNum, out ret );
				if( ret == null )
				{
					ret = new List<MBZombieCtrl>();
					zombiesByMapPart[mapPartNum] = ret;
				}
			}
			catch( Exception ex )
			{
				Debug.LogError( ex );
			}
			return ret;
		}
		
		private List<MBObstacleCtrl> attainMapPartObstacles( int mapPartNum )
		{
			List<MBObstacleCtrl> ret = null;
			try
			{
				obstaclesByMapPart.TryGetValue( mapPartNum, out ret );
				if( ret == null )
				{
					ret = new List<MBObstacleCtrl>();
					obstaclesByMapPart[mapPartNum] = ret;
				}
			}
			catch( Exception ex )
			{
				Debug.LogError( ex );
			}
			return ret;
		}		
	}
	
	/// <summary>
	/// Each MBObstacleMgr instance registers its own delegate with the map manager.
	/// </summary>
	void Start () 
	{
		MBGameGraph game = MBGameGraph.getInstance();
		game.getMapManager().addMapEventDelegate( new ObstacleMapEventDelegate() );
	}
}
