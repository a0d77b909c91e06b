using UnityEngine;

/// <summary>
/// What an object is when it collides; see the TAG_ names of MBCollisionHandler.
/// </summary>
public class Tags : BaseMonoBehaviour {
	public string collideType;

	void OnTriggerEnter (Collider other) {
		getGraph().getCollisionHandler().doTriggerEnter((Collider)GetComponent(typeof(Collider)), other);
	}
}
