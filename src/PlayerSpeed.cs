/// <summary>
/// Speed levels from Faster to Slow, with Invalid as the enum's default value.
/// </summary>
public enum PlayerSpeed {
	Invalid,
	Faster,
	Fast,
	Norm,
	Slow
}
