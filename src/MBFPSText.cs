/*
 * Averages frame time over frameBufferCount frames and shows the rate with two decimals. It works
 * only in debug mode.
 */
using UnityEngine;


/**
	Class	:MBFPSText
	Purpose	:Display the FPS on screen 
	*/
[RequireComponent (typeof (GUIText))]
public class MBFPSText : BaseMonoBehaviour {
	public int frameBufferCount = 10;
	private float frameCount = 0;
	private float secondsElapsed = 0.0f;
	private GUIText text;
	
	
	void  Start (){
		text = (GUIText)GetComponent (typeof(GUIText));	
		
		if (!getGraph().debug) {
			text.enabled = false;
		}
	}
	void Update (){	
		if (getGraph().debug) {
			frameCount++;
			secondsElapsed += Time.deltaTime;
			if(frameCount >= frameBufferCount) {
				// Divides frames by time: 10 frames in 0.2 s gives 1/(0.2/10) = 50.00 fps. Both
				// counters then restart.
				float fps = 1.0f/ (secondsElapsed/frameCount);
				frameCount = 0;
				secondsElapsed = 0;
				text.text = fps.ToString("F2") + " fps"; 
			}
		}
	}
}
