/*
 * Shows the checkpoint manager's checkpointTimeSec with an "s" suffix. It polls every quarter
 * second instead of waiting for an event.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText))]
public class MBChkTimeText : BaseMonoBehaviour {
	private GUIText text;
	void  Start (){
		text = (GUIText)GetComponent (typeof(GUIText));	
		InvokeRepeating ("updateTimed", 0f, 0.25f);
	}
			
	private void updateTimed () {
		text.text = getGraph().getCheckpointMgr().checkpointTimeSec + "s";	
	}
}
