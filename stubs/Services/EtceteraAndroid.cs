// Stands in for the Etcetera plug-in (Android): prints the web view it would open.
using System;

public static class EtceteraAndroid {

	public static void showWebView(string url) {
		Console.WriteLine("webview " + url);
	}
}
