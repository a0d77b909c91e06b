/*
 * Central registry for the scene, found once on the object named "__ROOT__" and reached statically
 * through getInstance. During Awake it looks up the player controller on the player object and the
 * input, map, modal, collision, light and checkpoint managers on its own object, then exposes them
 * through getters. It also holds the running and invincible flags and sends named messages down
 * its own hierarchy. Font scaling comes from screen DPI measured against a platform base.
 */
using UnityEngine;
using System;

/**
	Class	:MBGameGraph
	
	description:
		The root classs responsible for holding references to all the objects that need to communicate with eachother.
		mgr classes as well as appropriate entity objects
		MUST Be attached to the Game Root GameObject, and is the parent for all other class instances.
		
	*/
[RequireComponent (typeof(MBInputService))]
public class MBGameGraph : BaseMonoBehaviour {	
	
	/// <summary>
	/// The static accessors below read this field directly, so getInstance must have run first,
	/// which Awake ensures.
	/// </summary>
	private static MBGameGraph self;
	private bool running = true;
	public Camera cam;
	public GameObject player;
	// character controlled by the player
	public MBZombieCtrl[] zombiePrefabs;
	public MBObstacleCtrl[] obstaclesPrefabs;
	public float chanceOfNoObstacle = .5f;
	public GUIText[] guiTexts;
	public Light previewLight;
	public bool debug = false;
	public bool invincible;
						
	private MBLightManager lights;
	private MBInputService inputService;	
	private MBMapManager mapManager;
	private MBPlayerCtrl playerCtrl;
	private MBModalsMgr modalMgr;
	private MBCollisionHandler collisionHandler;
	private MBCheckpointMgr checkpointMgr;
	
	public const string KEYB_onBroadcastResume = "onBroadcastResume";
	public const string KEYB_onBroadcastPause = "onBroadcastPause";
	public const string KEYB_onBroadcastZombieProximity = "onBroadcastZombieProximity";
	
	public const string KEYB_onBroadcastShowInstructionPage = "onBroadcastShowInstructionPage";
	public const string KEYB_onBroadcastHideInstructionPage = "onBroadcastHideInstructionPage";
	
	public const string KEYB_onBroadcastShowModal= "onBroadcastShowModal";
	public const string KEYB_onBroadcastHideModal = "onBroadcastHideModal";
	/// <summary>
	/// If the lookup throws UnityException, it is logged and null is returned; a later call tries
	/// again.
	/// </summary>
	public static MBGameGraph getInstance() {
		if(self == null) {
			try {
				self = (MBGameGraph)GameObject.Find("__ROOT__").GetComponent(typeof(MBGameGraph));
			} catch(UnityException ex) {
				Debug.LogError (ex);
			}
		}
		return self;
	}
	
	/// <summary>
	/// Throws UnityException on a null parent, a null type or a missing component, after logging a
	/// hint.
	/// </summary>
	public static Component findComponent(GameObject parent, Type type) {
		try {
			if(parent == null) {
				throw new UnityException("Parent is null");
			}	
			if(type == null) {
				throw new UnityException ("Tried to load null type from " + parent);
			}
			
			// Looks the object up again by name, so the component comes from whichever object
			// GameObject.Find returns for that name.
			Component ret = GameObject.Find(parent.name).GetComponent(type);
			if(ret == null) {
				throw new UnityException ();
			}
			return ret; 
		} catch(UnityException ex) {
			Debug.LogError ("Trouble loading Component '" + type + "', maybe not attached to Game Root Object?");
			Debug.LogError (ex);
			throw;
		}
	}
	
	/// <summary>
	/// Same lookup, but a UnityException becomes a null result; findComponent still logs it.
	/// </summary>
	public static Component findComponentSafe (GameObject parent, System.Type type) {
		try {
			return findComponent(parent, type);
		} catch(UnityException) {
		}
		return null;
	}
	
	public static bool isRunning () {
		return self.running;
	}
	
	public static bool isInvincible() {
		return self.invincible;
	}
	
	/// <summary>
	/// Returns true only when the flag actually changes, and false when it is set to its current
	/// value.
	/// </summary>
	public static bool setInvicible(bool invincible) {
		bool ret = !(self.invincible == invincible);
		self.invincible = invincible;
		return ret;
	}
						
	/// <summary>
	/// A repeated value does nothing, so each pause or resume message is sent once per change.
	/// </summary>
	public void setRunning (bool run) {
		if(running == run) {
			return;
		}
		this.running = run;
		if(running) {
			broadcast(KEYB_onBroadcastResume);
		} else {
			broadcast(KEYB_onBroadcastPause);
		}
	}
	
	/// <summary>
	/// BroadcastMessage calls the method named by key on this object and its children; components
	/// without that method are skipped instead of raising an error.
	/// </summary>
	public void broadcast(string key) {
		this.gameObject.BroadcastMessage(key, SendMessageOptions.DontRequireReceiver);
	}	
	public void broadcast(string key, System.Object param) {
		this.gameObject.BroadcastMessage(key, param, SendMessageOptions.DontRequireReceiver);
	}	
		
	/// <summary>
	/// getInstance runs first so the static accessors work from here on. A missing manager makes
	/// findComponent throw, which stops the rest of Awake.
	/// </summary>
	protected void Awake () {
		MBGameGraph.getInstance ();
		UTL.init();
		Broadcast.onAppAwake(this);
		
		playerCtrl = (MBPlayerCtrl) findComponent (this.player, typeof(MBPlayerCtrl));
		inputService = (MBInputService) findComponent (this.gameObject, typeof(MBInputService));
		mapManager = (MBMapManager) findComponent (this.gameObject, typeof(MBMapManager));
		modalMgr = (MBModalsMgr) findComponent (this.gameObject, typeof(MBModalsMgr));
		collisionHandler = (MBCollisionHandler) findComponent(this.gameObject, typeof(MBCollisionHandler));
		lights = (MBLightManager) findComponent (this.gameObject, typeof(MBLightManager));
		checkpointMgr = (MBCheckpointMgr) findComponent (this.gameObject, typeof(MBCheckpointMgr));
		Tracker.trackGameStart();
	}
	
	protected void Start () {
		if(previewLight != null) {
			previewLight.enabled = false;
		}
	}
	protected void Update (){
	}
	
	public void doGameRestart () {
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public MBCollisionHandler getCollisionHandler () { return this.collisionHandler; }
		
	public MBPlayerCtrl getPlayerCtrl () { return playerCtrl; }	
	public MBZombieCtrl[] getZombiePrefabs () { return zombiePrefabs; }	
	public MBObstacleCtrl[] getObstaclePrefabs () {
		return obstaclesPrefabs;
	}
	public float getChanceOfNoObstacle() {
		return chanceOfNoObstacle;
	}
	public MBInputService getInputService () { return inputService; }
	public MBMapManager getMapManager () { return mapManager; }
	public MBModalsMgr getModalsMgr () { return modalMgr; }
	public GUIText[] getGuiTexts() { return guiTexts; }
	public MBLightManager getLightManager() { return lights; }
	
	public float getBaseDpi () {
		if(UTL.isMobile()) {
			return 160;
		}
		return 100;		
	}
	
	/** 
		Need this to scale fonts accordingly */
	public float getDpi () {
		// Screen.dpi is 0 when the platform cannot report it, so the base value is used and the
		// scale comes out as 1.
		float ret =  Screen.dpi;
		if(ret == 0) {
			ret = this.getBaseDpi();
		}
		return ret;
		
	}
	
	/// <summary>
	/// Example: a 320 dpi phone against the mobile base of 160 gives 2.
	/// </summary>
	public float getScaleByDpi () {
		float dpi = getDpi();
		float baseDpi = getBaseDpi();		
		return dpi/baseDpi;
	}

	public MBCheckpointMgr getCheckpointMgr() {
		return checkpointMgr;
	}
	
}
