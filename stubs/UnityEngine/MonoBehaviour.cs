// Stand-in of the Unity engine (no Unity on this machine): MonoBehaviour (lifecycle methods found by name, private ones too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Lifecycle methods are looked up by name through reflection and cached per type. The host
	/// calls them through Call, which reports exceptions instead of throwing and starts a coroutine
	/// when the method returns an enumerator. Refresh runs Awake once the object is live, then
	/// OnEnable or OnDisable as its on state changes, and Teardown runs OnDisable and OnDestroy.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal bool awoken;
		internal bool started;
		internal bool isOn;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException("routine");
			if (destroyed || !gameObject.LiveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopAllCoroutines() { Host.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Host.time + time }); }

		public void CancelInvoke() { Host.invokes.RemoveAll(i => ReferenceEquals(i.target, this)); }

		public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => ReferenceEquals(i.target, this) && i.method == methodName); }

		// The method of that name with no parameter (or one) declared nearest to the object's own class.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> map;
			if (!methods.TryGetValue(type, out map))
				methods[type] = map = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (map.TryGetValue(name, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0))
						found = m;
				}
			}
			map[name] = found;
			return found;
		}

		// Calls the named method if the object has one; its exceptions are reported, not thrown.
		internal bool Call(string name, object argument = null)
		{
			MethodInfo m = FindMethod(GetType(), name);
			if (m == null)
				return false;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { argument };
				IEnumerator routine = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
				if (routine != null && !destroyed && gameObject.LiveActive)
					Coroutine.Start(this, routine);
			}
			catch (Exception e)
			{
				Host.Report(e);
			}
			return true;
		}

		// Brings the lifecycle in line with the object's state: Awake once live, then OnEnable/OnDisable.
		internal void Refresh()
		{
			bool live = !destroyed && (object)gameObject != null && gameObject.LiveActive;
			if (live && !awoken)
			{
				awoken = true;
				Call("Awake");
				live = !destroyed && gameObject.LiveActive;
			}
			bool on = live && isEnabled;
			if (on != isOn)
			{
				isOn = on;
				Call(on ? "OnEnable" : "OnDisable");
			}
			if (!live)
				Host.StopCoroutines(this);
		}

		internal void Teardown(bool disable, bool destroy)
		{
			if (disable && isOn)
			{
				isOn = false;
				Call("OnDisable");
			}
			if (destroy)
			{
				if (awoken)
					Call("OnDestroy");
				Host.behaviours.Remove(this);
				Host.StopCoroutines(this);
				CancelInvoke();
			}
		}
	}
}
