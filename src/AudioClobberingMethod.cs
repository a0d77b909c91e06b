/// <summary>
/// Three options for audio clobbering: allow it, skip, or overwrite.
/// </summary>
public enum AudioClobberingMethod {
	ALLOW_CLOBBERING,
	SKIP,
	OVERWRITE
}
