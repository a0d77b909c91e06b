using System.Collections;
using UnityEngine;

/// <summary>
/// Calls a callback once every interval after a delay, on its owner's coroutines, until the
/// callback returns true. Several may run at once.
/// </summary>
public class Lerp {
	public delegate bool LerpDelegate(int interval, float totalSecondsElapsed, float intervalSecondsElapsed);

	private int running;
	private int generation;

	public void lerp(MonoBehaviour owner, float delaySeconds, float intervalSeconds, LerpDelegate callback) {
		running++;
		owner.StartCoroutine(doLerp(delaySeconds, intervalSeconds, callback, generation));
	}

	private IEnumerator doLerp(float delaySeconds, float intervalSeconds, LerpDelegate callback, int lerpGeneration) {
		if (delaySeconds > 0) {
			yield return new WaitForSeconds(delaySeconds);
		}
		float start = Time.time;
		float last = start;
		// finish() moves the generation on, which ends this loop at its next turn.
		for (int interval = 0; lerpGeneration == generation; interval++) {
			bool done = callback(interval, Time.time - start, Time.time - last);
			last = Time.time;
			if (done) {
				running--;
				yield break;
			}
			yield return new WaitForSeconds(intervalSeconds);
		}
	}

	public bool isInProgress() {
		return running > 0;
	}

	public void finish() {
		generation++;
		running = 0;
	}
}
