using System;
using System.IO;
using StandIn;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the game. It starts the game server stand-in on 127.0.0.1,
/// registers the scenes, loads the first one and runs frames, tapping Play on the main menu as a
/// player would, until the Main scene has finished its init, then until the tutorial has entered its first step.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string charts = Path.Combine(FindRepositoryRoot(), "charts");
		GameServer server = new GameServer(charts);
		server.Start();
		Console.WriteLine("Game server stand-in: " + server.GatewayUrl);

		Host.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "bunny-garden-example");
		Console.WriteLine("Data folder: " + Host.persistentDataPath);
		GameScenes.Register(server.GatewayUrl, server.AssetUrl);

		bool reached = Run(60f);
		if (reached)
		{
			// A new player's tutorial enters its first step once Main runs.
			Host.RunUntil(() => TutorialStep() != string.Empty || MonoSingleton<TutorialManager>.instance.tutorialCompleted, 10f);
			Console.WriteLine(MonoSingleton<TutorialManager>.instance.tutorialCompleted ? "Tutorial completed." : "Tutorial step: " + TutorialStep());
		}
		server.Stop();
		Console.WriteLine(reached ? "Main scene ready." : "The Main scene was not reached.");
		return reached ? 0 : 1;
	}

	public static bool Run(float inTimeoutSeconds)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("0_InitIntro");
		if (!Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), inTimeoutSeconds))
			return false;

		Host.RunFrames(2);
		Button play = GameObject.Find("MainMenu/MainMenuButtons/Play").GetComponent<Button>();
		Vector3 screen = HUDCamera.instance.camera.WorldToScreenPoint(play.transform.position);
		Host.Press(screen);
		Host.RunFrame();
		Host.Release();

		return Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), inTimeoutSeconds);
	}

	public static string TutorialStep()
	{
		return Zone.instance.tutorial.GetComponent<SimpleStateMachine>().currentStateName;
	}

	private static string FindRepositoryRoot()
	{
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
			dir = dir.Parent;
		return dir != null ? dir.FullName : Directory.GetCurrentDirectory();
	}
}
