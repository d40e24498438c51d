using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Facebook.Unity;
using StandIn;
using UnityEngine;

/// <summary>
/// A fresh start of the game in this test process: the engine reset, the game's static state put
/// back as a new process has it, a new data folder, the server stand-in emptied, and the scenes of
/// the start registered.
/// </summary>
public static class GameStart
{
	private static GameServer _server;
	private static List<KeyValuePair<FieldInfo, object>> _initialStatics;

	public static GameServer Server
	{
		get
		{
			if (_server == null)
			{
				_server = new GameServer(Path.Combine(RepositoryRoot(), "charts"));
				_server.Log = null;
				_server.Start();
			}
			return _server;
		}
	}

	/// <summary>
	/// inWithTutorial: the Main scene runs the first-session tutorial, as for a new player; else
	/// its tutorial is left out, so other jobs are tried without it.
	/// </summary>
	public static void Restart(string inDataFolder = null, bool inWithTutorial = false)
	{
		RestoreStatics();
		Host.Reset();
		FacebookHost.Reset();
		Unibill.UnibillHost.Reset();
		Host.persistentDataPath = inDataFolder ?? NewDataFolder();
		Server.Gateway.Clear();
		Server.Gateway.ChartVersion = "1";
		GameScenes.Register(Server.GatewayUrl, Server.AssetUrl);
		if (!inWithTutorial)
			Host.RegisterScene("5_Main", () => { DenScene.BuildMain(); GameObject.Find("Main/Zone").GetComponent<Zone>().tutorial = null; });
	}

	public static string NewDataFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// Boots from the first scene to the main menu, as a later run does.
	/// </summary>
	public static bool BootToMainMenu()
	{
		PlayerPrefs.SetInt("HasSeenIntro", 1);
		UnityEngine.SceneManagement.SceneManager.LoadScene("0_InitIntro");
		return Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f);
	}

	/// <summary>
	/// The day's bonus, which the day's first login brings, collected once it shows.
	/// </summary>
	public static bool CollectDailyBonus()
	{
		Popup bonus = HUDManager.instance.GetPopupPrefabWithName("Daily_Bonus");
		if (!Host.RunUntil(() => bonus.shown, 10f))
			return false;
		Tap(bonus.transform.Find("Collect"));
		return true;
	}

	public static void Tap(Component inTarget)
	{
		Host.Press(HUDCamera.instance.camera.WorldToScreenPoint(inTarget.transform.position));
		Host.RunFrame();
		Host.Release();
		Host.RunFrame();
	}

	// The game's static fields as a new process has them, read before any test runs.
	[ModuleInitializer]
	internal static void ReadInitialStatics()
	{
		_initialStatics = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type type in typeof(SceneControl).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
					_initialStatics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
			}
		}
	}

	// Values come back as they were; objects (collections, accounts) come back new and empty.
	public static void RestoreStatics()
	{
		foreach (KeyValuePair<FieldInfo, object> pair in _initialStatics)
		{
			object initial = pair.Value;
			if (initial != null && !(initial is string) && !initial.GetType().IsValueType && !(initial is Delegate))
				initial = Activator.CreateInstance(initial.GetType(), true);
			pair.Key.SetValue(null, initial);
		}
	}

	private static string RepositoryRoot()
	{
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
			dir = dir.Parent;
		return dir.FullName;
	}
}
