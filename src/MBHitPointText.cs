/*
 * Shows the player's hit points, starting from the controller's value and updated on each
 * hit-point broadcast. At or below hitPointsDead it shows ":(" instead.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText))]
public class MBHitPointText : BaseMonoBehaviour, Broadcast.OnPlayerHitpointChange {
	
	void  Start (){
		renderText(getGraph().getPlayerCtrl().hitPoints);
	}	
	
	public void onBroadcastPlayerHitpointChange (int hp) {
		renderText(hp);	
	}
	
	private void renderText(int hitPoints) {
		if(hitPoints <= getGraph().getPlayerCtrl().hitPointsDead) {
			this.guiText.text = ":(";	
		} else {
			this.guiText.text = string.Empty + hitPoints;
		}		
	}
}
