/*
 * Turns a GlobalState into Base64 text and back through one shared BVSerializer and an in-memory
 * stream; text from serializeGlobalState is what deserializeGlobalState reads.
 */
using System;
using System.IO;
using BVModels;

/// <summary>
/// The save format: a GlobalState written by BVSerializer, as Base64 text.
/// </summary>
public static class SerializerUtil
{
	private static readonly BVSerializer _serializer = new BVSerializer();

	public static string serializeGlobalState(GlobalState inState)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			_serializer.Serialize(stream, inState);
			return Convert.ToBase64String(stream.ToArray());
		}
	}

	public static GlobalState deserializeGlobalState(string inText)
	{
		// Text that is not valid Base64 throws FormatException here, before deserializing starts.
		using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(inText)))
		{
			return (GlobalState)_serializer.Deserialize(stream, null, typeof(GlobalState));
		}
	}
}
