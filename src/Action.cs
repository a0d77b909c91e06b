/// <summary>
/// An action of the cart that begins and completes, such as a lean or a jump.
/// </summary>
public abstract class Action {

	public void beginAction() {
		doActionBegan();
	}

	public void completeAction() {
		doActionComplete();
	}

	protected abstract void doActionBegan();
	protected abstract void doActionComplete();
	protected abstract void doActionInterrupted();
}
