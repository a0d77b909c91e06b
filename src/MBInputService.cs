/*
 * Turns device tilt, or editor axes, into speed, lean and jump states once per frame, and
 * broadcasts each state only when it changes. Speed comes from comparing getAccelerate with two
 * thresholds, unless invincibility forces Faster through overrideSpeedInput. Lean comes from
 * sideways tilt beyond ±0.2. Jump comes from jumpKeyPressed, which other code sets and Update
 * clears.
 */
using UnityEngine;

public class MBInputService : BaseMonoBehaviour, Broadcast.OnPlayerInvincibleChange {
	public bool jumpKeyPressed;
	public float getJumpKey() {
		if(jumpKeyPressed) {
			return 1;	
		}
		return 0;
	}
	
	private LeanDirection lastPlayerLean = LeanDirection.Center;
	private PlayerSpeed lastPlayerSpeed = PlayerSpeed.Norm;
	private bool lastPlayerJumping = false;
	/// <summary>
	/// Tilt is negative for throttle: below -0.6 counts as accelerating, above -0.2 as
	/// decelerating, and values in between as normal speed.
	/// </summary>
	private float accelerateThreshold = -.6f;
	private float decelerateThreshold = -.2f;	
	public PlayerSpeed overrideSpeedInput = PlayerSpeed.Invalid;
	
	void  Start (){
	}
	
	public void onBroadcastPlayerInvincibleChange (bool invincible) {
		if(invincible) {
			overrideSpeedInput = PlayerSpeed.Faster;	
		} else {
			overrideSpeedInput = PlayerSpeed.Invalid;
		}
	}
	
	private void Update	() {
		PlayerSpeed currentSpeed = lastPlayerSpeed;
		if(isAccelerating ()) {
			currentSpeed = PlayerSpeed.Fast;
		} else if(isDecelerating ()) {
			currentSpeed = PlayerSpeed.Slow;	
		} else {
			currentSpeed = PlayerSpeed.Norm;	
		}
		// The override wins over tilt, so while invincible the speed stays Faster whatever the
		// input.
		if(PlayerSpeed.Invalid != overrideSpeedInput) {
			currentSpeed = overrideSpeedInput;	
		}
		
		if(!currentSpeed.Equals( this.lastPlayerSpeed) ) {
			this.lastPlayerSpeed = currentSpeed;
			Broadcast.playerSpeedChange(currentSpeed);
		}
						
		LeanDirection leanDirection = getLean();
		if(!lastPlayerLean.Equals(leanDirection)) {
			lastPlayerLean = leanDirection;
			Broadcast.playerLean(leanDirection);
		}
				
		bool jumping = getJump();
		// Fires on both press and release, since any change of the jumping state is broadcast.
		if(!lastPlayerJumping.Equals(jumping)) {		
			lastPlayerJumping = jumping;
			Broadcast.playerJump();
		}
				
		// jumpKeyPressed lasts one frame, so it must be set again before the next Update to keep
		// counting.
		jumpKeyPressed = false;
	}
	
	
	public bool isJumping () {
			return lastPlayerJumping;
	}
		
	private void onBroadcastShowModal () {
	}	
	
	private void onBroadcastHideModal () {
	}
	
	public bool isLeanLeft () {
		return LeanDirection.Left.Equals(this.lastPlayerLean);
	}
	public bool isLeanRight () {
		return LeanDirection.Right.Equals(this.lastPlayerLean);
	}
	
	
	/**
	 * Accelerate: 0f (neutral), -1f (accelerate full throttle, , 1f (decelerate)
	 */
	public float getAccelerate () {
		if(UTL.isInEditMode ()) {
			// Maps the editor axis onto the tilt range: axis 1 gives -0.8 (accelerating), 0 gives
			// -0.4 (normal) and -1 gives 0 (decelerating).
			return -.4f - Input.GetAxis("Accelerate") * .4f;
		}
		
		return Input.acceleration.z;
	}	

	public LeanDirection getLean () {
		LeanDirection ret = LeanDirection.Center;
		
		float acceleration = Input.acceleration.x;
		if(UTL.isInEditMode ()) {
			acceleration = Input.GetAxis ("Horizontal");
		}
		if(acceleration < -.2f) {
			ret = LeanDirection.Left;
		} else if (acceleration > 0.2f) {
			ret = LeanDirection.Right;
		} else {
			ret = LeanDirection.Center;
		}
		return ret;
	}
	
	public bool getJump () {
		bool ret = jumpKeyPressed;
		if(UTL.isInEditMode () && ret == false) {
			ret = Input.GetAxis("Jump") > 0;
		}
		return ret;
		
	}
	
	public bool isAccelerating() {
		return getAccelerate() < accelerateThreshold;
	}
	public bool isDecelerating() {
		return getAccelerate() > decelerateThreshold;
	}		
}
