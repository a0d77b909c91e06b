/*
 * Shows the player's whole-number Z in metres, updated on each change that the map manager
 * broadcasts.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText))]
public class MBDistanceCounterText : BaseMonoBehaviour, Broadcast.OnPlayerZintChanged {
	private GUIText text;
	void  Start (){
		text = (GUIText)GetComponent (typeof(GUIText));	
	}	
	
	public void onBroadcastPlayerZintChanged (int z) {
		text.text = z + " m";	
	}	
}
