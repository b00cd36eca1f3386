// Stands in for the push notification plug-in: prints the registration it would make.
using System;

public static class NotificationCenterBinding {

	public static void Register() {
		Console.WriteLine("push register");
	}
}
