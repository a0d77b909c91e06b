/*
 * Shows on its GUIText the metres left from each broadcast z to the checkpoint manager's current
 * target.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class MBChkDistText : BaseMonoBehaviour, Broadcast.OnPlayerZintChanged {
	
	GUIText text;
	
	void Start () {
		text = (GUIText) GetComponent(typeof(GUIText));
	}

	public void onBroadcastPlayerZintChanged(int z) {
		text.text = (getGraph().getCheckpointMgr().checkpointZ - z) + " m";
	}
}
