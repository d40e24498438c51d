using UnityEngine;

/// <summary>
/// Screenshots and the local page the share web view shows them in.
/// </summary>
public static class ScreenshotManager
{
	public static string GetFBShareScreenshotWebviewPath()
	{
		return Application.persistentDataPath + "/fbShareScreenshot.html";
	}
}
