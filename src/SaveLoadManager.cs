/*
 * Wraps file and folder operations under the device's persistent data path. It stores each
 * player's global state as globalState.dat in a folder named after the player's id. On save, the
 * serialized state is passed through a skCH_MaterialRenderer's Process; on load, the file text
 * goes through DeProcess before it is deserialized. LoadAllGlobalStates scans the base folder and
 * loads every subfolder that holds a state file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BVModels;
using UnityEngine;

/// <summary>
/// The game's files under persistentDataPath; each player's files are in a folder named after the
/// player's id.
/// </summary>
public class SaveLoadManager : MonoSingletonNoCreate<SaveLoadManager>
{
	public const string GlobalStateFileName = "globalState.dat";

	public string _dirSlash = "/";

	public string dirSlash
	{
		get { return _dirSlash; }
	}

	public string basePath
	{
		get { return Application.persistentDataPath + _dirSlash; }
	}

	public List<string> readFile(string inPath)
	{
		// A missing file gives null rather than an empty list.
		if (!File.Exists(inPath))
			return null;
		return new List<string>(File.ReadAllLines(inPath));
	}

	public void saveFile(string inPath, string[] inLines, bool inAppend)
	{
		// Both saveFile overloads create the parent folders first, so the first save into a new
		// player's folder succeeds.
		Directory.CreateDirectory(Path.GetDirectoryName(inPath));
		if (inAppend)
			File.AppendAllLines(inPath, inLines);
		else
			File.WriteAllLines(inPath, inLines);
	}

	public void saveFile(string inPath, string inText, bool inAppend)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(inPath));
		if (inAppend)
			File.AppendAllText(inPath, inText);
		else
			File.WriteAllText(inPath, inText);
	}

	public bool fileExists(string inPath)
	{
		return File.Exists(inPath);
	}

	public void deleteFile(string inPath)
	{
		if (File.Exists(inPath))
			File.Delete(inPath);
	}

	public void deleteDirectory(string inPath, bool inRecursive)
	{
		if (Directory.Exists(inPath))
			Directory.Delete(inPath, inRecursive);
	}

	public skCH_MaterialRenderer getMaterialRenderer(object inKey, object inSalt)
	{
		return new skCH_MaterialRenderer();
	}

	public string GetUserPath(string inBvId)
	{
		// For id abc, the folder is the persistent data path followed by /abc/.
		return basePath + inBvId + _dirSlash;
	}

	public void DeleteUserFiles(string inBvId)
	{
		deleteDirectory(basePath + inBvId, true);
	}

	public void SaveGlobalState(GlobalState inState)
	{
		saveFile(GetUserPath(inState.bvId) + GlobalStateFileName, getMaterialRenderer(null, null).Process(SerializerUtil.serializeGlobalState(inState)), false);
	}

	/// <summary>
	/// The player's save on this device, or null.
	/// </summary>
	public GlobalStateSaveData LoadGlobalState(string inBvId)
	{
		string path = GetUserPath(inBvId) + GlobalStateFileName;
		// An empty id would point at the base folder itself, so it is refused along with a missing
		// file.
		if (string.IsNullOrEmpty(inBvId) || !File.Exists(path))
			return null;
		return new GlobalStateSaveData(SerializerUtil.deserializeGlobalState(getMaterialRenderer(null, null).DeProcess(File.ReadAllText(path))));
	}

	/// <summary>
	/// Every player's save on this device, oldest folder first.
	/// </summary>
	public List<GlobalStateSaveData> LoadAllGlobalStates()
	{
		List<GlobalStateSaveData> saves = new List<GlobalStateSaveData>();
		if (!Directory.Exists(basePath))
			return saves;

		List<DirectoryInfo> folders = new List<DirectoryInfo>(new DirectoryInfo(basePath).GetDirectories());
		// Folders sort by creation time, with ties broken by ordinal name, so the order is stable.
		// Folders without a state file are skipped.
		folders.Sort((a, b) => a.CreationTimeUtc != b.CreationTimeUtc ? a.CreationTimeUtc.CompareTo(b.CreationTimeUtc) : string.CompareOrdinal(a.Name, b.Name));
		foreach (DirectoryInfo folder in folders)
		{
			GlobalStateSaveData save = LoadGlobalState(folder.Name);
			if (save != null)
				saves.Add(save);
		}
		return saves;
	}

	public void GetCachedTexture(Action<Texture2D> inCallBack, string inPath)
	{
		Texture2D texture = null;
		if (File.Exists(inPath))
		{
			// LoadImage resizes the 0-by-0 texture to the image. A missing file passes null to the
			// callback, and the callback always runs before this method returns.
			texture = new Texture2D(0, 0);
			texture.LoadImage(File.ReadAllBytes(inPath));
		}
		inCallBack(texture);
	}

	public void CacheTexture(string inPath, byte[] inData)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(inPath));
		File.WriteAllBytes(inPath, inData);
	}
}
