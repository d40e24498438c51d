using System.IO;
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

	public static void SaveTextureToPath(Texture2D inTexture, string inPath)
	{
		File.WriteAllBytes(inPath, inTexture.EncodeToPNG());
	}

	public static void WriteFacebookShareFile(string inHtml)
	{
		File.WriteAllText(GetFBShareScreenshotWebviewPath(), inHtml);
	}
}
