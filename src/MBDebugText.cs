/*
 * Only in debug mode, it polls input every 0.1 seconds and shows whether the player is
 * accelerating, decelerating or neutral. Otherwise the text stays hidden and is never updated.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText))]
public class MBDebugText : BaseMonoBehaviour {
	private GUIText text;
	
	void  Start (){
		text = (GUIText)GetComponent (typeof(GUIText));
		text.enabled = false;
		if(getGraph().debug) {
			text.enabled = true;
			InvokeRepeating ("updateTimed", 0f, 0.1f);
		}
	}
			
	private void updateTimed () {
		// While the game is paused, the last state stays on screen.
		if(MBGameGraph.isRunning()) {
			if(getGraph().getInputService().isAccelerating()) {
				text.text = "Accelerating";
			} else if(getGraph().getInputService().isDecelerating()) {
				text.text = "Decelerating";
			} else {
				text.text = "Neutral";
			}																	
				
		}		
	}
}
