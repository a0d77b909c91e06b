/*
 * Formats a message with string.Format and logs it through Unity's Debug.Log.
 */
using UnityEngine;

public static class SLog {
	public static void d(string format, params object[] args) {
		Debug.Log(string.Format(format, args));
	}
}
