/*
 * Checks BVSerializer on the save model in three ways. A GlobalState with every field filled must
 * come back equal, a subclass of a model type must be refused, and fields the model does not know
 * must be skipped. Equality is judged by comparing the field-wise JSON of the original and the
 * copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using BVModels;
using ProtoBuf;
using Xunit;

public class SaveStateTests
{
	private int next;

	// Sets every field of the model tree to its own non-default value: one entry per dictionary and list.
	private object Fill(Type type)
	{
		// next rises on every call, nested ones included, so values never repeat. For example, a
		// Dictionary<int,string> entered at next 4 gets keys 6 and 8, with values "s7" and "s9".
		next++;
		if (type == typeof(int)) return next;
		if (type == typeof(float)) return next + 0.5f;
		if (type == typeof(double)) return next + 0.25;
		if (type == typeof(bool)) return true;
		if (type == typeof(string)) return "s" + next;
		object value = Activator.CreateInstance(type);
		if (value is IDictionary dictionary)
		{
			Type[] args = type.GetGenericArguments();
			// Two entries per dictionary and two items per list, which is why zoneTaggedList and
			// eggList add up to 4 below.
			dictionary[Fill(args[0])] = Fill(args[1]); dictionary[Fill(args[0])] = Fill(args[1]);
			return value;
		}
		if (value is IList list)
		{
			list.Add(Fill(type.GetGenericArguments()[0])); list.Add(Fill(type.GetGenericArguments()[0]));
			return value;
		}
		foreach (FieldInfo field in type.GetFields())
		{
			field.SetValue(value, Fill(field.FieldType));
		}
		return value;
	}

	private static T RoundTrip<T>(T value)
	{
		var serializer = new BVSerializer();
		using (var stream = new MemoryStream())
		{
			serializer.Serialize(stream, value);
			// Rewinding is needed, or the read would start at the end of what was written.
			stream.Position = 0;
			return (T)serializer.Deserialize(stream, null, typeof(T));
		}
	}

	private static string Json(object value)
	{
		// IncludeFields makes System.Text.Json write public fields, which it skips by default.
		return JsonSerializer.Serialize(value, new JsonSerializerOptions { IncludeFields = true });
	}

	[Fact]
	public void GlobalStateRoundTripKeepsEveryValue()
	{
		var state = (GlobalState)Fill(typeof(GlobalState));
		Assert.Equal(4, state.gameData.zoneTaggedList.serializableItems.Count + state.gameData.eggList.serializableItems.Count);

		GlobalState read = RoundTrip(state);

		Assert.NotSame(state, read);
		Assert.Equal(Json(state), Json(read));
	}

	private class ModdedPlayerData : PlayerDataObj
	{
	}

	[Fact]
	public void SubclassOfModelTypeIsRefused()
	{
		var state = new GlobalState { playerData = new ModdedPlayerData() };

		Assert.Throws<InvalidOperationException>(() => RoundTrip(state));
	}

	[Fact]
	public void UnknownFieldsAreSkipped()
	{
		var stream = new MemoryStream();
		using (var writer = new ProtoWriter(stream, null, null))
		{
			// Fields 99 and 98 come before field 1, so the reader must skip a varint and a
			// length-delimited string to reach the guid.
			ProtoWriter.WriteFieldHeader(99, WireType.Variant, writer);
			ProtoWriter.WriteInt32(7, writer);
			ProtoWriter.WriteFieldHeader(98, WireType.String, writer);
			ProtoWriter.WriteString("ignored", writer);
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(42, writer);
		}
		stream.Position = 0;

		var gem = (GemState)new BVSerializer().Deserialize(stream, null, typeof(GemState));

		Assert.Equal(42, gem.guid);
	}
}
