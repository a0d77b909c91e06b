/// <summary>
/// Starts a jump by giving the cart upward velocity; MBPlayerCtrl's gravity and ground code does
/// the flight, and the jump completes once the cart is back on the ground.
/// </summary>
public class JumpAction : Action {
	private MBPlayerCtrl playerCtrl;
	private MBInputService inputService;
	private float jumpThrust;
	private bool inProgress = false;

	public JumpAction(MBPlayerCtrl playerCtrl) {
		this.playerCtrl = playerCtrl;
		this.inputService = MBGameGraph.getInstance().getInputService();
	}

	public void setJumpThrust(float jumpThrust) {
		this.jumpThrust = jumpThrust;
	}

	public void update(bool blocked) {
		if (!inProgress) {
			if (!blocked && inputService.isJumping() && !playerCtrl.isAboveGround()) {
				beginAction();
			}
		} else if (!playerCtrl.isAboveGround() && playerCtrl.velocity.y <= 0) {
			completeAction();
		}
	}

	protected override void doActionBegan() {
		inProgress = true;
		playerCtrl.velocity.y = jumpThrust;
	}

	protected override void doActionInterrupted() {
		inProgress = false;
	}

	protected override void doActionComplete() {
		inProgress = false;
	}
}
