using UnityEngine;

public static class UTL {

	/// <summary>
	/// Seeds the random numbers; MBGameGraph.Awake calls it first.
	/// </summary>
	public static void init() {
		Random.seed = System.Environment.TickCount;
	}

	public static float rand(float min, float max) {
		return Random.Range(min, max);
	}

	/// <summary>
	/// max is excluded, as in Random.Range.
	/// </summary>
	public static int rand(int min, int max) {
		return Random.Range(min, max);
	}

	public static bool isMobile() {
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isInEditMode() {
		return Application.isEditor;
	}

	/// <summary>
	/// 0 at t = 0, apex at duration/2 and 0 again at duration.
	/// </summary>
	public static float pointOfBasicCurve(float t, float duration, float apex) {
		float x = t / duration;
		return 4 * apex * x * (1 - x);
	}

	/// <summary>
	/// Each axis of v held within plus or minus that axis of max.
	/// </summary>
	public static Vector3 capv(Vector3 v, Vector3 max) {
		v.x = System.Math.Max(-max.x, System.Math.Min(max.x, v.x));
		v.y = System.Math.Max(-max.y, System.Math.Min(max.y, v.y));
		v.z = System.Math.Max(-max.z, System.Math.Min(max.z, v.z));
		return v;
	}
}
