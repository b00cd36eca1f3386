// Stands in for the Flurry analytics plug-in (Android): prints the session and the events it would log.
using System;

public static class FlurryAnalyticsAndroid {

	public static void startSession(string apiKey) {
		Console.WriteLine("analytics start");
	}

	public static void endSession() {
		Console.WriteLine("analytics end");
	}

	public static void logEvent(string eventName, bool isTimed) {
		Console.WriteLine("analytics event " + eventName);
	}
}
