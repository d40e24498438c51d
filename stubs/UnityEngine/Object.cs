// Stand-in of the Unity engine (no Unity on this machine): Object (base of engine objects; a destroyed one compares equal to null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && (object)c.gameObject != null ? c.gameObject.name : objectName;
			}
			set
			{
				Component c = this as Component;
				if (c != null && (object)c.gameObject != null)
					c.gameObject.name = value;
				else
					objectName = value;
			}
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Same object, or null against a destroyed object; hashing stays by reference.
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null)
				Host.QueueDestroy(obj, Host.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj != null)
				DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			if ((object)go != null)
				go.transform.Root().gameObject.keepOnLoad = true;
		}

		/// <summary>
		/// A Transform falls through to the last branch and is only flagged as destroyed. Unity, by
		/// contrast, refuses to destroy a Transform component and logs an error.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
				go.DestroyTree();
			else if (comp != null && !(comp is Transform) && (object)comp.gameObject != null)
				comp.gameObject.RemoveComponent(comp);
			else
				obj.destroyed = true;
		}

		// The first component of that type on an active object of the live scenes, else null.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Host.live)
			{
				if (!g.LiveActive)
					continue;
				foreach (Component c in g.components)
				{
					if (type.IsInstanceOfType(c))
						return c;
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, true, position, rotation); }

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject go = comp != null ? comp.gameObject : original as GameObject;
			if (go == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = null;
			List<GameObject> created = Host.Build(() => root = CopyTree(go, null, map));
			foreach (KeyValuePair<object, object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			}
			root.name = go.name + "(Clone)";
			root.transform.localPosition = place ? position : go.transform.position;
			root.transform.localRotation = place ? rotation : go.transform.rotation;
			Host.Activate(created);
			return comp != null ? (Object)map[comp] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.activeSelfValue = src.activeSelfValue;
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null)
				dst.transform.Attach(parent);
			foreach (Component c in src.components.ToArray())
			{
				if (!(c is Transform))
					map[c] = dst.AddComponent(c.GetType());
			}
			foreach (Transform child in src.transform.children.ToArray())
				CopyTree(child.gameObject, dst.transform, map);
			return dst;
		}

		// Fields through the class hierarchy (game classes up to MonoBehaviour, engine ones up to Component).
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Every instance field is copied, private and [NonSerialized] ones included. Unity's
			// Instantiate carries over only the fields it serializes.
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			}
			Behaviour b = from as Behaviour;
			if (b != null)
				((Behaviour)to).isEnabled = b.isEnabled;
			to.AfterClone();
		}

		// Objects inside the copied tree are pointed at their copies; arrays and List<T>s are new containers.
		static object Remap(object value, Dictionary<object, object> map)
		{
			object copy;
			if (value is Object)
				return map.TryGetValue(value, out copy) ? copy : value;
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array result = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++)
					result.SetValue(Remap(array.GetValue(i), map), i);
				return result;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			// The game's [Serializable] classes are copied with the component, as Unity serializes them.
			if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && value.GetType().Assembly != typeof(object).Assembly && !(value is Delegate))
			{
				object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(clone, Remap(f.GetValue(value), map));
				return clone;
			}
			return value;
		}
	}
}
