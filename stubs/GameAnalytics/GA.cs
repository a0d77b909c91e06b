// Stand-in for the GameAnalytics Unity SDK (GA, GA_Queue): design events are queued, and a
// submission prints each one as a line on the console, since there is no analytics service here.
using System;
using System.Collections.Generic;

public static class GA {
	public static class API {
		public static class Design {
			public static void NewEvent(string eventName) {
				GA_Queue.queue.Add(eventName);
			}

			public static void NewEvent(string eventName, float eventValue) {
				GA_Queue.queue.Add(eventName + " " + eventValue);
			}
		}
	}
}

public static class GA_Queue {
	internal static readonly List<string> queue = new List<string>();

	public static void ForceSubmit() {
		foreach(string item in queue) {
			Console.WriteLine("GA submit: " + item);
		}
		queue.Clear();
	}
}
