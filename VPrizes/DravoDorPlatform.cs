/// <summary>
/// Numbers the stores and systems a build can run on, Unknown being zero.
/// </summary>
public enum DravoDorPlatform
{
	Unknown = 0,
	iOS = 1,
	GooglePlay = 2,
	OSX = 3,
	AmazonAppStore = 4,
	GameStick = 5,
	OUYA = 6,
	Web = 7,
	Chrome = 8,
	SamsungStore = 9,
	BlackBerry = 10,
	WindowsPhone = 11,
	WindowsPC = 12,
	Linux = 13
}
