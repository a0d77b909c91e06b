/*
 * Runs a timed lean of the player to the left or right by rotating one of two anchor transforms on
 * the player controller. update is meant to be called every frame. When idle and not blocked, lean
 * input starts a lean. While a lean runs, the anchor follows a curve from UTL and a timer advances
 * by frame time. Once the timer reaches leanSpeed, the lean completes. lastAngle holds the
 * rotation already applied, so interruption or completion calls doLean(0) to rotate back to the
 * curve's starting value.
 */
using UnityEngine;

public class LeanAction : Action {
	private MBPlayerCtrl playerCtrl;
	private MBGameGraph game;
	private MBInputService inputService;

	private int direction;
	private float lastAngle;
	private float leanSpeed = 0.5f; 
	private float angleApex = 35;
	/// <summary>
	/// A negative value means no lean is running; otherwise it is the seconds elapsed since the
	/// lean began, compared against leanSpeed.
	/// </summary>
	private float inProgress = -1;

	public LeanAction(MBPlayerCtrl playerCtrl) {
		this.playerCtrl = playerCtrl;
		this.game = MBGameGraph.getInstance();
		this.inputService = game.getInputService();
	}

	public void update(bool blocked) {
		if (inProgress < 0f) {
			if (!blocked && inputService.isLeanLeft()) {
				direction = -1;
				beginAction();
			} else if (!blocked && inputService.isLeanRight()) {
				direction = 1;
				beginAction();
			}
		} else if (inProgress >= leanSpeed) {
			completeAction();
			direction = 0;
		} else {
			doLean(inProgress);
			// Past half of leanSpeed, holding the same lean key freezes the timer. Each frame then
			// recomputes the same angle, so the lean holds until the key is released.
			if ((direction == -1) && inputService.isLeanLeft() && inProgress >= 0.5 * leanSpeed) {
				// allows to lean back easier
			} else if ((direction == 1) && inputService.isLeanRight() && inProgress >= 0.5 * leanSpeed) {
				// allows to lean back easier
			} else {
				inProgress += Time.deltaTime;
			}
		}
	}

	private void doLean(float t) {
		// The curve value is negated by direction, so a right lean (direction 1) rotates about z
		// by a negative angle.
		float angle = UTL.pointOfBasicCurve(t, leanSpeed, angleApex) * -direction;
		// Rotate adds to the current orientation, so only the difference from the last applied
		// angle is passed.
		float angleChange = angle - lastAngle;
		if (direction == 1)
			playerCtrl.mLeanRightAnchor.transform.Rotate(0f, 0f, angleChange);
		else if (direction == -1)
			playerCtrl.mLeanLeftAnchor.transform.Rotate(0f, 0f, angleChange);
		lastAngle = angle;
	}

	protected override void doActionBegan() {
		inProgress = 0f;
	}

	protected override void doActionInterrupted() {
		inProgress = -1f;
		doLean(0);
	}

	protected override void doActionComplete() {
		inProgress = -1f;
		doLean(0);
	}

	private int getLeanDirectionFromInput() {
		if (inputService.isLeanLeft() && inputService.isLeanRight()) {
			return 0;
		} else if (inputService.isLeanLeft()) {
			return -1;
		} else if (inputService.isLeanRight()) {
			return 1;
		}
		return 0;
	}

	public bool isLeanLeft() {
		// The check is strictly greater than 0, so on the frame a lean begins, while inProgress is
		// exactly 0, this still reports false.
		if (inProgress > 0 && direction == -1)
			return true;
		return false;
	}

	public bool isLeanRight() {
		if (inProgress > 0 && direction == 1)
			return true;
		return false;
	}
}
