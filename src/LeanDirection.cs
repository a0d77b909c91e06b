/// <summary>
/// Three lean states: centered, left or right.
/// </summary>
public enum LeanDirection {
	Center,
	Left,
	Right
}
