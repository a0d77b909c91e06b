/*
 * Moves the player each frame by integrating a velocity under gravity, after updating lean and
 * jump actions; speed tiers set forward velocity, jump thrust and gravity. Collision handlers
 * apply injuries, coins and star invincibility, and Broadcast announces hit point and coin
 * changes. Invincibility ends through an Invoke timer, which is cancelled on pause and rescheduled
 * with the remaining time on resume, while a Lerp drives flashing lights. Start must run before
 * Update, because it creates the actions and caches the game and light manager.
 */
using System;
using UnityEngine;

[RequireComponent (typeof (GameObject))]
public class MBPlayerCtrl : BaseMonoBehaviour, Broadcast.OnPlayerSpeedChange
{
   /// <summary>
   /// Update clamps velocity to this with UTL.capv before moving.
   /// </summary>
   public Vector3 maxVelocity;
   public Vector3 velocity;
   
   /// <summary>
   /// Minimum gap in Time.time between two counted injuries.
   /// </summary>
   public float safeTimeAfterInjury = 1.0f;
   public float invincibleSeconds   = 10.0f;
   
   public float velocityFaster      = 9.0f;
   public float gravityFaster       = -12.0f;
   public float jumpFaster          = 6.0f;
   
   public float velocityFast        = 9.0f;
   public float gravityFast         = -12.0f;
   public float jumpFast            = 6.0f;
   
   public float velocityNorm        = 7.0f;
   public float gravityNorm         = -9.8f;
   public float jumpNorm            = 5.0f;

   public float velocitySlow        = 5.0f;
   public float gravitySlow         = -9.0f;
   public float jumpSlow            = 5.0f;
   
   public float gravity;
   public float jumpThrust;
   
   public float mGroundLevel;
   
   public GameObject mLeanLeftAnchor;
   public GameObject mLeanRightAnchor;
   
   private JumpAction jumpAction;
   private LeanAction leanAction;
   
   private int vPlane; // 1: above ground; -1; below ground; 0: at ground level;
   
   public int startHitpoints = 3;
   public int hitPoints      = 3;
   /// <summary>
   /// The player counts as dead once hitPoints falls to this or below; it is 0 unless set.
   /// </summary>
   public int hitPointsDead;
   /// <summary>
   /// Each time powerUpCoins reaches this, the threshold is subtracted and one hit point is gained.
   /// </summary>
   public int powerUpCoinsThresh = 100;
   public int powerUpCoins;
   public int totalCoins;
   
   private float lastInjuryTime;
   
   private Vector3 position;
   private GameObject player;
   private MBGameGraph game;
   private MBLightManager lights;
   private Lerp invincibleLerp;
   /// <summary>
   /// Uses realtimeSinceStartup, which keeps running during a pause, hence the pause and resume
   /// bookkeeping below.
   /// </summary>
   private float timeOfLastStar;
   private float timeLeftOfStar;
   private bool wasInvincibleAtPause;
   
   /// <summary>
   /// Clears cached references that Start refills afterwards. resetHealth also broadcasts the
   /// starting hit points.
   /// </summary>
   private void reset()
   {
	   resetHealth();
	   lastInjuryTime        = 0;
	   position              = new Vector3();
	   player                = null;
	   game                  = null;
	   lights                = null;
	   powerUpCoins          = 0;
	   totalCoins            = 0;
   }
   
   // Use this for initialization
   void Start () 
   {
	  reset();
	   
	  invincibleLerp = new Lerp();
	  game           = MBGameGraph.getInstance();
	  lights         = game.getLightManager();
	  player         = gameObject;
	  
	  setupActions();
   }
   
   private void setupActions()
   {
      jumpAction = new JumpAction( this );
      // setJumpThrust receives jumpThrust's current value; a later setCartSpeed changes only this
      // component's field.
      jumpAction.setJumpThrust( jumpThrust );
      leanAction = new LeanAction( this );
   }
   
   void Update () 
   {
	   // While the game is paused, nothing moves.
	   if( !MBGameGraph.isRunning() ) { return; }
	   
	   position               = gameObject.transform.localPosition;  // initialize the position so there's some value
       vPlane                 = groundLevel();
	  
       leanAction.update( false );
       jumpAction.update( false ); // if the cart says it's still jumping, cool, if not we can move you around
       
       // Below the band, the player snaps to ground level and stops falling. Above it, gravity
       // (negative) pulls down: with -9.8 and a 0.02 s frame, velocity.y drops by 0.196. Inside
       // the band, velocity.y is left as it is.
       if      ( vPlane == -1 ) { velocity.y = 0; position.y = mGroundLevel; }
       else if ( vPlane == 1  ) { velocity.y += Time.deltaTime * gravity; }
       else if ( vPlane == 0  ) { }
       
       velocity                 = UTL.capv( velocity, maxVelocity );
       // Explicit Euler step: a z velocity of 7 over a 0.02 s frame advances the player 0.14
       // units.
       position                 = position + ( velocity * Time.deltaTime );
	   gameObject.transform.localPosition = position;
  }
  
  public void onBroadcastPlayerSpeedChange( PlayerSpeed speed )
  {
  	setCartSpeed( speed );	
  }
  
  public void setCartSpeed( PlayerSpeed speed )
  {
	  // Any speed other than Faster, Fast or Slow falls through to the norm values.
	  if( PlayerSpeed.Faster.Equals( speed ) )
	  {
	  	velocity.z = velocityFaster;
		jumpThrust = jumpFaster;
		gravity    = gravityFaster;
	  }
	  else if( PlayerSpeed.Fast.Equals( speed ) )
	  {
	  	velocity.z = velocityFast;
		jumpThrust = jumpFast;
		gravity    = gravityFast;
	  }
	  else if( PlayerSpeed.Slow.Equals( speed ) )
	  {
	  	velocity.z = velocitySlow;
		jumpThrust = jumpSlow;
		gravity    = gravitySlow;
	  }
	  else
	  {
	  	velocity.z = velocityNorm;
		jumpThrust = jumpNorm;
		gravity    = gravityNorm;
	  }
  }
  
  public void incHealth( int amount )
  {
	  hitPoints += amount;
	  Broadcast.playerHitpointChange( hitPoints );
  }
  
  public void resetHealth()
  {
	  hitPoints = startHitpoints;
	  Broadcast.playerHitpointChange( hitPoints );
  }
  
  /// <summary>
  /// totalCoins only grows, while powerUpCoins wraps at the threshold. With a threshold of 100,
  /// going from 99 to 100 grants one hit point, resets to 0, and broadcasts 0.
  /// </summary>
  public void incPowerUpCoins( int amount )
  {
	  powerUpCoins += amount;
	  totalCoins += amount;
	  if( powerUpCoins >= powerUpCoinsThresh )
	  {
		  onPowerUpCoinsMaxed();
	  }
	  Broadcast.playerCoinChange( powerUpCoins );
  }
  
  protected bool onPowerUpCoinsMaxed()
  {
	  if( powerUpCoins >= powerUpCoinsThresh )
	  {
	  	// Subtracting the threshold instead of zeroing keeps any excess coins.
	  	powerUpCoins = powerUpCoins - powerUpCoinsThresh;
	  }
	  incHealth( 1 );
	  return true;
  }
  
  public bool onHitEnemy( Collider target, Collider other )
  {
	  Tracker.trackPlayerHitZombie();
	  // A hit while already dead goes straight to death; otherwise the injury is applied first,
	  // then death is checked.
	  if( isDead() ) { doDeath(); }
	  else           { doInjury(); if( isDead() ) { doDeath(); } }
	  return true;
  }
  
  public bool onHitObstacle( Collider target, Collider other )
  {
	  Tracker.trackPlayerHitObstacle();
	  doInjury();
	  if( isDead() ) { doDeath(); }
	  return true;
  }
  
  public bool onHitPowerUpCoin( Collider target, Collider other )
  {
	  incPowerUpCoins( 1 );
	  Broadcast.playerHitCoin( powerUpCoins );
	  Tracker.trackPlayerGotCoin();
	  return true;
  }
  
  public bool onHitPowerUpStar( Collider target, Collider other )
  {
	  timeOfLastStar = Time.realtimeSinceStartup;
	  // Lights and tracking start only when setInvicible returns true. The timer below restarts on
	  // every star, so each new star gives a full invincibleSeconds from now.
	  if( MBGameGraph.setInvicible( true ) )
	  {
		  Broadcast.playerInvincibleChange( true );
		  kickOffInvincibleLights();
		  Tracker.trackPlayerGotStar();
	  }
	  CancelInvoke( "disableInvincible" );
	  Invoke( "disableInvincible", invincibleSeconds );
	  return true;
  }
  
  void disableInvincible() 
  {
	  MBGameGraph.setInvicible( false );
	  Broadcast.playerInvincibleChange( false );
  }
  
  void onBroadcastPause() 
  {
	 wasInvincibleAtPause = MBGameGraph.isInvincible();
	 if( wasInvincibleAtPause ) 
	 {
		 // cancel the invoke bc we are paused (or backgrounded)
		 CancelInvoke( "disableInvincible" );
		 // For example, a 10 s star paused 3 s after pickup leaves 7 s to resume with.
		 timeLeftOfStar = invincibleSeconds - ( Time.realtimeSinceStartup - timeOfLastStar );
	 } 
  }

  void onBroadcastResume() 
  {
	  if( wasInvincibleAtPause ) 
	  {
		MBGameGraph.setInvicible( true );
		// pick up where we left off bc we are resuming
		Invoke( "disableInvincible", timeLeftOfStar );
		// The star's start moves on by the pause, so the next pause and the warnings see the same
		// time left.
		timeOfLastStar = Time.realtimeSinceStartup - ( invincibleSeconds - timeLeftOfStar );
		timeLeftOfStar = 0;
	  }
	  wasInvincibleAtPause = false;
  }

  private void kickOffInvincibleLights()
  {
	  // Keeps a second flashing loop from starting while one is running.
	  if( invincibleLerp.isInProgress() ) { return; }
	  invincibleLerp.lerp( this, 0.0f, 0.1f, flashyUpdateIn );
  }
  
  private bool flashyUpdateIn( int interval, float totalSecondsElapsed, float intervalSecondsElapsed )
  {
	  bool showWarning = false;
	  float timeLeft   = invincibleSeconds - ( Time.realtimeSinceStartup - timeOfLastStar );
	  // Under 5 s left, two of every three intervals skip recoloring; under 2 s, every interval
	  // does. For example, with 3 s left, only intervals where interval % 3 == 1 get a new color.
	  if( timeLeft < 5 && interval % 3 != 1     ) { showWarning = true; }
	  if( timeLeft < 2 && interval % 3 == 1     ) { showWarning = true; }
	  
	  if( !showWarning ) 
	  {
		  Color col = lights.color;
		  col.r = ( UTL.rand( 0.0f, 1.0f ) < 0.5f ) ? 0.0f : 1.0f;
		  col.g = ( UTL.rand( 0.0f, 1.0f ) < 0.5f ) ? 0.0f : 1.0f;
		  col.b = ( UTL.rand( 0.0f, 1.0f ) < 0.5f ) ? 0.0f : 1.0f;
		  // Forces red when all three channels come out 0, so the lights never go black.
		  if( col.r == 0 && col.g == 0 && col.b == 0 ) { col.r = 1; }
		  lights.setColor( col );
	  }
	  
	  // Restores the normal light color and returns true once invincibility has ended.
	  if( !MBGameGraph.isInvincible() ) { lights.resetColor(); }
	  return !MBGameGraph.isInvincible();
  }
  
  
  
  public void doKillPlayer()
  {
	  // Sets hit points to zero and runs doDeath before broadcasting the new value.
	  hitPoints = 0;
	  doDeath();
	  Broadcast.playerHitpointChange( hitPoints );
  }
  
  private void doDeath()
  {
	getGraph().setRunning( false );
	lights.setColor( Color.red );
	Tracker.trackGameEnd();
	// BroadcastMessage calls onDeath on the graph's game object and its children.
	getGraph().BroadcastMessage("onDeath");
  }
  
  private void doInjury()
  {
  	// Hits are ignored while invincible, or within safeTimeAfterInjury of the last one. For
  	// example, with 1 s, a hit at 10.0 followed by one at 10.5 counts only once. This uses
  	// Time.time, unlike the star timer.
  	if( !MBGameGraph.isInvincible() && Time.time - lastInjuryTime >= safeTimeAfterInjury )
  	{
  		lights.setColorMomentary( Color.red, 0.5f );
		if( !MBGameGraph.isInvincible() )
		{
			hitPoints -= 1;
			Broadcast.playerHitpointChange( hitPoints );
		}
		lastInjuryTime = Time.time;
		Broadcast.playerInjured( this );
  	}
  }
  
  public bool isDead()
  {
	  // With the default hitPointsDead of 0, the player is dead at 0 or fewer hit points.
	  return hitPoints <= hitPointsDead;
  }
  
  bool isJumped()
  {
  	// Uses a fixed 0.5 on local y, regardless of mGroundLevel.
  	if( getY() > 0.5 ){ return true; }
	return false;
  }
  
  public bool isLeanLeft()
  {
  	return leanAction.isLeanLeft();
  }
  
  public bool isLeanRight()
  { 
  	return leanAction.isLeanRight();
  }
   
  // return 1: above ground; -1; below ground; 0: at ground level;
  int groundLevel()
  {
  	float curGroundLevel = player.transform.localPosition.y;
	float tolerance      = 0.05f;
	// Tolerance band of ±0.05: with mGroundLevel 0, y = 0.03 returns 0, y = 0.1 returns 1, and y =
	// -0.1 returns -1.
	if(         curGroundLevel < mGroundLevel-tolerance ) { return -1; }
	else if(    curGroundLevel > mGroundLevel+tolerance ) { return 1;  }
	return 0;
  }
  
  private GameObject getObjectBelow( GameObject me, float maxDist )
  {
    Ray ray                   = new Ray( me.transform.position, Vector3.down ); // new ray straight down below the object
    RaycastHit hit            = new RaycastHit();
    // Casts straight down from the world position up to maxDist, and returns the first collider's
    // object or null.
    if( Physics.Raycast( ray, out hit, maxDist ) )
    {
		return hit.collider.gameObject;
    }
    return null;
  }
    
  private bool nearlyEqual( float vala, float valb, float tolerance )
  {
      // The interval is open, so values exactly tolerance apart are not equal.
      if( vala > valb-tolerance && vala < valb+tolerance ) { return true; }
      return false;
  }
  
  public bool isAboveGround()
  {
	  // vPlane is set only in Update, so it keeps its last value while the game is paused.
	  return vPlane > 0;
  }
  public bool isBelowGround()
  {
	  return vPlane < 0;
  }
  public bool isAtGrounLevel()
  {
	  return vPlane == 0;
  }
  
  public float getX()
  {
  	// These getters use local position, the same space that Update moves in.
  	return gameObject.transform.localPosition.x;
  }
  
  public float getY()
  {
  	return gameObject.transform.localPosition.y;
  }
  
  public float getZ()
  {
  	return gameObject.transform.localPosition.z;
  }
  
}
