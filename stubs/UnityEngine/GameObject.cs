// Stand-in of the Unity engine (no Unity on this machine): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool deferred;
		internal bool isAsset;
		internal bool keepOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.live.Add(this);
			if (Host.building != null)
			{
				deferred = true;
				Host.building.Add(this);
			}
		}

		public Transform transform { get; private set; }
		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfValue)
						return false;
				}
				return true;
			}
		}

		// Active in a live scene: not an asset, not waiting for its builder to finish, not destroyed.
		internal bool LiveActive
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parent)
				{
					GameObject g = t.gameObject;
					if (!g.activeSelfValue || g.deferred || g.isAsset || g.destroyed)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			activeSelfValue = value;
			RefreshTree();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Host.behaviours.Add(mb);
				mb.Refresh();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
					found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found, false, true);
			return found.Count > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive, false);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
					if (firstOnly)
						return;
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Collect(found, includeInactive, firstOnly);
				if (firstOnly && found.Count > 0)
					return;
			}
		}

		public static GameObject Find(string name)
		{
			string first = name.TrimStart('/');
			string rest = null;
			int slash = first.IndexOf('/');
			if (slash >= 0)
			{
				rest = first.Substring(slash + 1);
				first = first.Substring(0, slash);
			}
			foreach (GameObject g in Host.live)
			{
				if (g.name != first || !g.activeInHierarchy || (name.StartsWith("/") && g.transform.parent != null))
					continue;
				if (rest == null)
					return g;
				Transform t = g.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		// Runs the Awake/OnEnable/OnDisable transitions this object and its children are due.
		internal void RefreshTree()
		{
			RefreshSelf();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.RefreshTree();
		}

		internal void RefreshSelf()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					mb.Refresh();
			}
		}

		internal void RemoveComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				mb.Teardown(true, true);
			c.destroyed = true;
			components.Remove(c);
		}

		internal void DestroyTree()
		{
			List<GameObject> tree = new List<GameObject>();
			transform.Collect(tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour)
						((MonoBehaviour)c).Teardown(true, false);
				}
			}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour)
						((MonoBehaviour)c).Teardown(false, true);
				}
			}
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
				Host.live.Remove(g);
			}
			transform.Detach();
		}
	}
}
