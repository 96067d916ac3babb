/*
 * Tells desktop platforms from the rest: the macOS, Windows and Linux players and editors count as
 * desktop, every other platform does not.
 */
using UnityEngine;

public class PlatformSpecificManager
{
	public static bool IsDesktopPlatform()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.LinuxEditor:
			case RuntimePlatform.LinuxPlayer:
				return true;
			default:
				return false;
		}
	}
}
