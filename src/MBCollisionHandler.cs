/*
 * Routes trigger collisions by the collideType of the Tags component on each of the two colliders.
 * doTriggerEnter acts only when the target's type is the player body or the player cart. It then
 * picks a handler from the other collider's type. Each handler forwards the pair to the player
 * controller taken from the game graph, and coin and star pickups are removed from the scene
 * first. Any other pairing of types is ignored.
 */
using UnityEngine;

public class MBCollisionHandler : BaseMonoBehaviour {
	public const string TAG_enemy = "enemy";
	public const string TAG_obstacle = "obstacle";
	public const string TAG_playerBody = "player.body";
	public const string TAG_playerCart = "player.cart";
	public const string TAG_powerUpCoin = "powerup.coin";
	public const string TAG_powerUpStar = "powerup.star";
	
	void  Start (){	}
	void  Update (){	}
			
	/// <summary>
	/// Both objects must carry a Tags component, because findComponent throws UnityException
	/// otherwise. The handlers' results are not passed on, so every path returns false.
	/// </summary>
	public bool doTriggerEnter (Collider target, Collider other) {
		try {
			Tags otherTag = (Tags)MBGameGraph.findComponent(other.gameObject, typeof(Tags));
			Tags myTag = (Tags)MBGameGraph.findComponent(target.gameObject, typeof(Tags));
			
			string targetCollideType = otherTag.collideType;
			string collideType = myTag.collideType;
			// player always handled at the body,
			if(TAG_playerBody.Equals(collideType) || TAG_playerCart.Equals(collideType)) {
				if(TAG_enemy.Equals(targetCollideType)) {
					onTriggerEnterEnemyHitPlayer(target, other);
				} else if(TAG_obstacle.Equals(targetCollideType)) {
					onTriggerEnterObstacleHitPlayer(target, other);
				} else if(TAG_powerUpCoin.Equals(targetCollideType)) {
					onTriggerEnterPowerUpCoinHitPlayer(target, other);
				} else if(TAG_powerUpStar.Equals(targetCollideType)) {
					onTriggerEnterPowerUpStarHitPlayer(target, other);
				} 				
			}			
		} catch(UnityException ex) {
			// The missing-Tags error is logged with both colliders and is not rethrown.
			Debug.LogError("ERR-Collider without Tags Component: " + other + " collided With " + target );
			Debug.LogException(ex);
		}
		return false;
	}
	
	private bool onTriggerEnterEnemyHitPlayer (Collider target, Collider other) {
		return getGraph().getPlayerCtrl().onHitEnemy(target, other);
	}
	
	private bool onTriggerEnterObstacleHitPlayer (Collider target, Collider other) {
		return getGraph().getPlayerCtrl().onHitObstacle(target, other);
	}
	private bool onTriggerEnterPowerUpCoinHitPlayer (Collider target, Collider other) {
		// Deactivating first takes the pickup out of play at once, because Destroy only removes
		// the object at the end of the frame. The player controller still receives the collider
		// afterwards.
		other.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(other.gameObject);
		return getGraph().getPlayerCtrl().onHitPowerUpCoin(target, other);
	}
	private bool onTriggerEnterPowerUpStarHitPlayer (Collider target, Collider other) {
		other.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(other.gameObject);
		return getGraph().getPlayerCtrl().onHitPowerUpStar(target, other);
	}
}
