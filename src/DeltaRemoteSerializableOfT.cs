/*
 * Copies a live object's values into a state object of type T, matching each public field of T by
 * name against a field, or a readable property without indexers, on the target. attach must run
 * first, because serialize does nothing while no state is attached; detach ends the link. A field
 * that has no matching member, or that is named in the custom table, is fetched from the manager's
 * custom getter instead, keyed by the target's guid and the field name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BVModels;
using UnityEngine;

/// <summary>
/// Writes a game object's values into its state entry of type T, field by field by name. A field
/// the object does not hold, or one marked custom at attach, is asked of the data manager.
/// </summary>
public class DeltaRemoteSerializable<T> : DeltaRemoteSerializable where T : class
{
	private object _target;
	private T _state;
	private Hashtable _customProps;
	private Func<int, string, Dictionary<string, object>> _customGet;

	public DeltaRemoteSerializable(object inTarget)
	{
		_target = inTarget;
	}

	/// <summary>
	/// Stores the state to fill, the custom field names and the manager's getter. Until this runs,
	/// serialize returns at once.
	/// </summary>
	public void attach<TList>(BaseDataManager<TList> inManager, T inState, Hashtable inCustomProps = null) where TList : class, new()
	{
		_state = inState;
		_customProps = inCustomProps;
		_customGet = inManager.customDataRequestGet;
	}

	public override void detach()
	{
		_state = null;
		_customGet = null;
	}

	public override object getTarget()
	{
		return _target;
	}

	public override void serialize()
	{
		if (_state == null)
			return;

		object guid;
		// The guid is read once per pass and then passed to every custom request. If the target
		// has no guid member, guid stays null and Convert.ToInt32 turns it into 0.
		TryGetMember("guid", out guid);

		foreach (FieldInfo field in typeof(T).GetFields())
		{
			object value;
			bool custom = _customProps != null && _customProps.ContainsKey(field.Name);

			if (custom || !TryGetMember(field.Name, out value))
			{
				// A field keeps its previous value when there is no getter, no response, or no
				// "value" key in the response.
				Dictionary<string, object> response = _customGet != null ? _customGet(Convert.ToInt32(guid), field.Name) : null;
				if (response == null || !response.ContainsKey("value"))
					continue;
				value = response["value"];
			}
			field.SetValue(_state, ToStateValue(value, field.FieldType));
		}
	}

	private bool TryGetMember(string inName, out object outValue)
	{
		outValue = null;
		Type type = _target.GetType();
		FieldInfo field = type.GetField(inName);
		if (field != null)
		{
			outValue = field.GetValue(_target);
			return true;
		}
		PropertyInfo property = type.GetProperty(inName);
		if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
		{
			outValue = property.GetValue(_target, null);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unity vectors and quaternions become their BV counterparts component by component. Values
	/// that already fit the field type, and nulls, pass through unchanged. Anything else goes
	/// through Convert.ChangeType, which throws for values that cannot be converted.
	/// </summary>
	private static object ToStateValue(object inValue, Type inType)
	{
		if (inValue is Vector3 && inType == typeof(BVVector3))
		{
			Vector3 vector = (Vector3)inValue;
			return new BVVector3(vector.x, vector.y, vector.z);
		}
		if (inValue is Quaternion && inType == typeof(BVQuaternion))
		{
			Quaternion rotation = (Quaternion)inValue;
			return new BVQuaternion { x = rotation.x, y = rotation.y, z = rotation.z, w = rotation.w };
		}
		if (inValue == null || inType.IsInstanceOfType(inValue))
			return inValue;
		return Convert.ChangeType(inValue, inType);
	}
}
