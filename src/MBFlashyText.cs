/*
 * Flashes a banner on every checkpoint change and the first time the player becomes invincible.
 * Each event sets the text and runs two callbacks through one shared Lerp. flashyUpdateIn raises
 * the last argument passed to assign over ten intervals while randomising red. flashyUpdateOut
 * lowers that argument the same way.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText))]
public class MBFlashyText : BaseMonoBehaviour, Broadcast.OnPlayerInvincibleChange, Broadcast.OnPlayerCheckpointChange {
	private GUIText text;
	private Lerp fadeLerp;
	private bool firstInvincible = true;
	
	void  Start (){
		text = (GUIText)GetComponent (typeof(GUIText));
		fadeLerp = new Lerp();
	}
	
	/// <summary>
	/// Returning true ends the curve. At interval 10, red is pinned to 1 and the last argument
	/// reaches 1.
	/// </summary>
	private bool flashyUpdateIn (int interval, float totalSecondsElapsed, float intervalSecondsElapsed) {
		text.color = assign (text.color, UTL.rand(0f, 1f), text.color.g, text.color.b, interval/10f);
		if (interval >= 10) {
			text.color = assign (text.color, 1, text.color.g, text.color.b, interval/10f);
			return true;
		}
		return false;	
	}
	
	private bool flashyUpdateOut (int interval, float totalSecondsElapsed, float intervalSecondsElapsed) {
		text.color = assign (text.color, UTL.rand(0f, 1f), text.color.g, text.color.b, 1- (interval/10f));
		
		if (interval >= 10) {
			return true;
		}
		return false;	
	}	
		
	public void onBroadcastPlayerCheckpointChange (int checkpoint) {
		text.text = "Checkpoint " + checkpoint;
		fadeLerp.lerp(this, 0f, .1f, flashyUpdateIn);
		fadeLerp.lerp(this, 2f, .1f, flashyUpdateOut);
	}	
	
	public void onBroadcastPlayerInvincibleChange (bool invincible) {
		if(invincible && firstInvincible) {
			this.firstInvincible = false;
			text.text = "Invincible!";
			// Any flash still running is finished before the new one starts.
			if (fadeLerp.isInProgress()) {
				fadeLerp.finish();
			}
			
			fadeLerp.lerp(this, 0f, .1f, flashyUpdateIn);
			fadeLerp.lerp(this, 2f, .1f, flashyUpdateOut);	
		}
	}
}
