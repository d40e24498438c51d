// Stand-in of the Unity engine (no Unity on this machine): Host, the test-side driver (settings, scenes, prefabs, frame loop, input).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour target;
			internal string method;
			internal double due;
		}

		sealed class SceneLoad
		{
			internal string name;
			internal LoadSceneMode mode;
			internal AsyncOperation operation;
			internal int framesLeft;
		}

		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int screenWidth = 1024;
		public static int screenHeight = 768;
		public static string operatingSystem = "test";
		public static string deviceModel = "test device";
		public static int systemMemorySize = 2048;
		public static float deltaTime = 1f / 30f;
		public static string activeSceneName;
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static readonly List<string> openedUrls = new List<string>();
		// Addresses answered here instead of over the network, by what they start with; a null answer is a 404.
		public static readonly Dictionary<string, Func<string, byte[]>> urlAnswers = new Dictionary<string, Func<string, byte[]>>();
		// The player the platform's sign-in (Game Center) signs in as; none when gameCenterId is null.
		public static string gameCenterId;
		public static string gameCenterName;
		public static byte[] gameCenterPicture;

		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static List<GameObject> building;
		internal static bool inEndOfFrame;
		internal static double time;
		internal static float timeScale = 1f;
		internal static int frameCount;
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static bool mouseDown;
		internal static bool mouseWasDown;
		internal static Vector3 mousePosition;
		static bool nextMouseDown;
		static Vector3 nextMousePosition;
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();

		public static void Reset()
		{
			foreach (GameObject g in live)
				MarkDestroyed(g);
			foreach (GameObject g in prefabCache.Values)
				MarkDestroyed(g);
			live.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			sceneLoads.Clear();
			scenes.Clear();
			prefabs.Clear();
			prefabCache.Clear();
			exceptions.Clear();
			openedUrls.Clear();
			urlAnswers.Clear();
			gameCenterId = gameCenterName = null;
			gameCenterPicture = null;
			Social.localUser = new SocialPlatforms.LocalUser();
			building = null;
			inEndOfFrame = false;
			activeSceneName = null;
			time = 0;
			timeScale = 1f;
			frameCount = 0;
			clock.Restart();
			mouseDown = mouseWasDown = nextMouseDown = false;
			mousePosition = nextMousePosition = Vector3.zero;
			screenWidth = 1024;
			screenHeight = 768;
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			operatingSystem = "test";
			deviceModel = "test device";
			systemMemorySize = 2048;
			AudioListener.volume = 1f;
			Application.ForgetLogCallbacks();
			TouchScreenKeyboard.open = null;
			PlayerPrefs.Forget();
		}

		static void MarkDestroyed(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			root.transform.Collect(tree);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		public static void SetMouse(Vector3 screenPosition, bool pressed)
		{
			nextMousePosition = screenPosition;
			nextMouseDown = pressed;
		}

		public static void Press(Vector3 screenPosition) { SetMouse(screenPosition, true); }

		public static void Move(Vector3 screenPosition) { SetMouse(screenPosition, nextMouseDown); }

		public static void Release() { SetMouse(nextMousePosition, false); }

		// Types into the on-screen keyboard open last, replacing its text.
		public static void Type(string text)
		{
			if (TouchScreenKeyboard.open != null)
				TouchScreenKeyboard.open.text = text;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				RunFrame();
		}

		// Frames until that much unscaled frame time has passed (so it ends even at timeScale 0).
		public static void RunSeconds(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += deltaTime)
				RunFrame();
		}

		// Frames until the condition holds or timeoutSeconds of wall-clock time pass.
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (true)
			{
				if (condition())
					return true;
				if (watch.Elapsed.TotalSeconds > timeoutSeconds)
					return false;
				RunFrame();
				Thread.Sleep(1);
			}
		}

		public static void RunFrame()
		{
			frameCount++;
			time += Time.deltaTime;
			mouseWasDown = mouseDown;
			mouseDown = nextMouseDown;
			mousePosition = nextMousePosition;

			MonoBehaviour[] snapshot = behaviours.ToArray();
			foreach (MonoBehaviour mb in snapshot)
			{
				if (mb.isOn && !mb.started)
				{
					mb.started = true;
					mb.Call("Start");
				}
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (GameObject g in live.ToArray())
			{
				if (!g.LiveActive)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					Animation a = c as Animation;
					if (a != null && a.isEnabled)
						a.Advance(Time.deltaTime);
				}
			}
			CallAll("LateUpdate");

			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
			{
				if (Due(d.Value))
				{
					destroys.Remove(d);
					Object.DestroyNow(d.Key);
				}
			}
			SceneLoad[] loads = sceneLoads.ToArray();
			sceneLoads.Clear();
			foreach (SceneLoad load in loads)
				LoadScene(load);
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isOn && mb.started)
					mb.Call(method);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!Due(i.due) || !invokes.Remove(i) || i.target == null)
					continue;
				if (!i.target.Call(i.method))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		static void RunCoroutines(bool endOfFramePass)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.Ready(endOfFramePass))
					c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner))
					c.done = true;
			}
		}

		internal static void QueueDestroy(Object obj, double when) { destroys.Add(new KeyValuePair<Object, double>(obj, when)); }

		// Game time is a double so that a delay of n frames' worth is reached on the n-th frame.
		internal static bool Due(double when) { return when <= time + 1e-6; }

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		// Runs a builder with Awake/OnEnable held back for the objects it creates; returns those objects.
		internal static List<GameObject> Build(Action action)
		{
			List<GameObject> outer = building;
			List<GameObject> created = new List<GameObject>();
			building = created;
			try
			{
				action();
			}
			finally
			{
				building = outer;
			}
			return created;
		}

		// Releases built objects: their Awake/OnEnable run now, in creation order (or with the enclosing build).
		internal static void Activate(List<GameObject> created)
		{
			if (building != null)
			{
				building.AddRange(created);
				return;
			}
			foreach (GameObject g in created)
				g.deferred = false;
			foreach (GameObject g in created)
			{
				if (!g.destroyed)
					g.RefreshSelf();
			}
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject root;
			if (prefabCache.TryGetValue(path, out root))
				return root;
			Func<GameObject> builder;
			if (!prefabs.TryGetValue(path, out builder))
				return null;
			List<GameObject> created = Build(() =>
			{
				try
				{
					root = builder();
				}
				catch (Exception e)
				{
					Report(e);
				}
			});
			foreach (GameObject g in created)
			{
				g.deferred = false;
				g.isAsset = true;
				live.Remove(g);
				foreach (Component c in g.components)
					behaviours.Remove(c as MonoBehaviour);
			}
			if (root != null)
				prefabCache[path] = root;
			return root;
		}

		internal static AsyncOperation QueueSceneLoad(string name, LoadSceneMode mode, bool async)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with the host.");
				return null;
			}
			SceneLoad load = new SceneLoad { name = name, mode = mode, operation = new AsyncOperation(), framesLeft = async ? 1 : 0 };
			sceneLoads.Add(load);
			return load.operation;
		}

		static void LoadScene(SceneLoad load)
		{
			if (load.framesLeft > 0)
			{
				load.framesLeft--;
				load.operation.progress = 0.5f;
				sceneLoads.Add(load);
				return;
			}
			if (load.mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in live.ToArray())
				{
					if ((object)g.transform.parent == null && !g.keepOnLoad)
						Object.DestroyNow(g);
				}
				activeSceneName = load.name;
			}
			Action builder = scenes[load.name];
			Activate(Build(() =>
			{
				try
				{
					builder();
				}
				catch (Exception e)
				{
					Report(e);
				}
			}));
			load.operation.progress = 1f;
			load.operation.isDone = true;
		}
	}
}
