/*
 * Shows the player's coin count and rewrites it on each coin-change broadcast. Nothing is shown
 * before the first broadcast.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText))]
public class MBCoinText : BaseMonoBehaviour, Broadcast.OnPlayerCoinChange {
	private GUIText text;
	void  Start (){
		text = (GUIText)GetComponent (typeof(GUIText));	
	}
	
	public void onBroadcastPlayerCoinChange (int coins) {
		text.text = string.Empty + coins;	
	}
}
