using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one part of the saved state (voItems) in step with the game objects it describes: each
/// object's serializer writes its values into its entry when the state is read.
/// </summary>
public class BaseDataManager<T> where T : class, new()
{
	public T voItems;
	public Dictionary<int, DeltaRemoteSerializable> serializableItems = new Dictionary<int, DeltaRemoteSerializable>();
	public Transform transformGroup;

	public BaseDataManager(Transform inTransformGroup)
	{
		transformGroup = inTransformGroup;
		voItems = new T();
	}

	public void guaranteedInit()
	{
		if (voItems == null)
			voItems = new T();
	}

	public virtual void setData(object data)
	{
		voItems = (T)data;
	}

	public virtual object getData(bool skipParseChildren = false)
	{
		if (!skipParseChildren)
			parseChildren();

		parseSerializedList();
		return voItems;
	}

	public virtual void parseChildren()
	{
	}

	/// <summary>
	/// Each object's serializer writes its values into its entry.
	/// </summary>
	public virtual void parseSerializedList()
	{
		foreach (DeltaRemoteSerializable serializer in serializableItems.Values)
		{
			serializer.serialize();
		}
	}

	/// <summary>
	/// Writes one object's entry now, as it changes.
	/// </summary>
	public virtual void saveChild(object child)
	{
	}

	public virtual void addChild(object child)
	{
	}

	public virtual void removeChild(object child)
	{
	}

	/// <summary>
	/// The value of a field its object does not hold itself: "type" and "value".
	/// </summary>
	public virtual Dictionary<string, object> customDataRequestGet(int deltaGuid, string fieldKey)
	{
		return new Dictionary<string, object>();
	}
}
