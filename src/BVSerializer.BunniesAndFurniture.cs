/*
 * Protobuf-net read and write routines for save-state records: gems, audio settings, bunnies,
 * furniture and dance floors, plus the dictionary-backed list wrappers. Each Write emits only
 * non-default fields, using fixed field numbers and wire types. Each Read loops over field
 * headers, creates the target object on first use and assigns fields by number. List wrappers
 * store their dictionary as repeated field 1, with each entry a length-prefixed sub-message
 * handled by the KeyValuePair overloads of Write and Read. Nested BVVector3 and BVQuaternion
 * values go through their own overloads between paired StartSubItem and EndSubItem calls, and the
 * reader and writer must agree on every field number and wire type.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using BVModels;

public sealed partial class BVSerializer : TypeModel
{
	/// <summary>
	/// Merges the stream's fields into obj, or into a new GemState if obj is null. Field 1 is guid,
	/// 2 is gemId and 3 is a nested position message.
	/// </summary>
	private static GemState Read(GemState obj, ProtoReader source)
	{
		int num;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop.
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				// The instance is created on the first field of any number, and NoteObject
				// registers it with the reader before any field is assigned.
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new GemState(), source);
				}
				obj.guid = source.ReadInt32();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new GemState(), source);
				}
				obj.gemId = source.ReadInt32();
			}
			else if (num == 3)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new GemState(), source);
				}
				// Passing the current position lets the nested Read merge into the existing vector
				// instead of replacing it.
				BVVector3 current = obj.position;
				// StartSubItem limits the reader to the length-prefixed nested message, so the
				// nested Read's loop stops at its end. EndSubItem must then be called with the
				// same token.
				SubItemToken token = ProtoReader.StartSubItem(source);
				BVVector3 position = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				// A null result leaves the existing position untouched.
				if (position != null)
				{
					obj.position = position;
				}
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new GemState(), source);
				}
				// Unknown field numbers are skipped, so data carrying extra fields still loads.
				source.SkipField();
			}
		}
		// An empty message still yields a fresh GemState rather than null.
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new GemState(), source);
		}
		return obj;
	}
	/// <summary>
	/// Writes each dictionary entry as its own field-1 length-delimited sub-message. A null
	/// dictionary writes no fields at all.
	/// </summary>
	private static void Write(GemStateList obj, ProtoWriter dest)
	{
		// The type check is exact, so a derived type throws instead of being written with only the
		// base fields.
		if (obj.GetType() != typeof(GemStateList))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GemStateList), obj.GetType());
		}
		Dictionary<int, GemState> items = obj.serializableItems;
		if (items != null)
		{
			using (Dictionary<int, GemState>.Enumerator enumerator = items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, GemState> item = enumerator.Current;
					ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
					// Each entry is a value-type pair, so null is passed as the instance when
					// opening its sub-item.
					SubItemToken token = ProtoWriter.StartSubItem(null, dest);
					Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the gem dictionary from repeated field-1 entries. Entries from the stream are added
	/// to any dictionary that obj already holds.
	/// </summary>
	private static GemStateList Read(GemStateList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new GemStateList(), source);
				}
				// The existing dictionary is reused when present, so decoded entries are appended
				// to the entries it already has.
				Dictionary<int, GemState> original = obj.serializableItems;
				Dictionary<int, GemState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, GemState>();
				}
				// The field number is kept so that TryReadFieldHeader can consume consecutive
				// field-1 entries in one pass. A header with a different number is left for the
				// outer loop.
				int fieldNumber = source.FieldNumber;
				// Entries are added through ICollection.Add, which throws ArgumentException if a
				// key repeats in the stream or already exists in the reused dictionary.
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Each entry is decoded from a default pair, so nothing from earlier entries
					// carries over.
					KeyValuePair<int, GemState> value = Read(default(KeyValuePair<int, GemState>), source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, GemState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				// The dictionary is assigned back only when a new one was created. A reused
				// dictionary was filled in place.
				if (original != items)
				{
					obj.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new GemStateList(), source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new GemStateList(), source);
		}
		return obj;
	}
	/// <summary>
	/// Volumes equal to exactly 0 are omitted. On read, such a field keeps whatever value the new
	/// or passed-in object already holds.
	/// </summary>
	private static void Write(AudioState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(AudioState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(AudioState), obj.GetType());
		}
		float musicVolumeSetting = obj.musicVolumeSetting;
		if (musicVolumeSetting != 0f)
		{
			// The Fixed32 wire type matches the 4-byte float that WriteSingle emits. Read decodes
			// it with ReadSingle under the same field number.
			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(musicVolumeSetting, dest);
		}
		float soundFXVolumeSetting = obj.soundFXVolumeSetting;
		if (soundFXVolumeSetting != 0f)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(soundFXVolumeSetting, dest);
		}
	}
	/// <summary>
	/// Reads field 1 into the music volume and field 2 into the sound-effects volume, and skips any
	/// other field.
	/// </summary>
	private static AudioState Read(AudioState obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new AudioState(), source);
				}
				obj.musicVolumeSetting = source.ReadSingle();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new AudioState(), source);
				}
				obj.soundFXVolumeSetting = source.ReadSingle();
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new AudioState(), source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new AudioState(), source);
		}
		return obj;
	}
	/// <summary>
	/// Writes fields 1 to 8 of a bunny, skipping zero numbers, null strings and a null position.
	/// </summary>
	private static void Write(BunnyState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(BunnyState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BunnyState), obj.GetType());
		}
		int guid = obj.guid;
		if (guid != 0)
		{
			// Int32 values use varint encoding, so negative values take the full ten bytes on the
			// wire.
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(guid, dest);
		}
		int experience = obj.experience;
		if (experience != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(experience, dest);
		}
		float energy = obj.energy;
		if (energy != 0f)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(energy, dest);
		}
		string bunnyDefID = obj.bunnyDefID;
		// A null string is omitted, so on read the field keeps its prior value.
		if (bunnyDefID != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			ProtoWriter.WriteString(bunnyDefID, dest);
		}
		string name = obj.name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			ProtoWriter.WriteString(name, dest);
		}
		BVVector3 position = obj.position;
		if (position != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
			// The position is opened as a length-delimited sub-item and written by the BVVector3
			// overload. Read decodes it the same way under field 6.
			SubItemToken token = ProtoWriter.StartSubItem(position, dest);
			Write(position, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		int interactFurnitureGuid = obj.interactFurnitureGuid;
		if (interactFurnitureGuid != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteInt32(interactFurnitureGuid, dest);
		}
		int interactiveNodeIdx = obj.interactiveNodeIdx;
		if (interactiveNodeIdx != 0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
			ProtoWriter.WriteInt32(interactiveNodeIdx, dest);
		}
	}
	/// <summary>
	/// Field numbers here must match Write(BunnyState). For example, field 7 is the furniture guid
	/// and field 8 is the interactive node index, both read as int32.
	/// </summary>
	private static BunnyState Read(BunnyState obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				obj.guid = source.ReadInt32();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				obj.experience = source.ReadInt32();
			}
			else if (num == 3)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				obj.energy = source.ReadSingle();
			}
			else if (num == 4)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				// ReadString's result is assigned only when it is not null, which leaves an
				// existing value in place otherwise.
				string bunnyDefID = source.ReadString();
				if (bunnyDefID != null)
				{
					obj.bunnyDefID = bunnyDefID;
				}
			}
			else if (num == 5)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				string name = source.ReadString();
				if (name != null)
				{
					obj.name = name;
				}
			}
			else if (num == 6)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				// The existing position is handed to the nested Read so that it can merge into
				// that vector.
				BVVector3 current = obj.position;
				SubItemToken token = ProtoReader.StartSubItem(source);
				BVVector3 position = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if (position != null)
				{
					obj.position = position;
				}
			}
			else if (num == 7)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				obj.interactFurnitureGuid = source.ReadInt32();
			}
			else if (num == 8)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				obj.interactiveNodeIdx = source.ReadInt32();
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyState(), source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new BunnyState(), source);
		}
		return obj;
	}
	/// <summary>
	/// Uses the same layout as the gem list: each dictionary entry is one field-1 sub-message.
	/// </summary>
	private static void Write(BunnyStateList obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(BunnyStateList))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BunnyStateList), obj.GetType());
		}
		Dictionary<int, BunnyState> items = obj.serializableItems;
		if (items != null)
		{
			using (Dictionary<int, BunnyState>.Enumerator enumerator = items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, BunnyState> item = enumerator.Current;
					ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
					SubItemToken token = ProtoWriter.StartSubItem(null, dest);
					Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Follows the same merge rules as the gem list. Entries are appended to an existing
	/// dictionary, and a repeated key throws.
	/// </summary>
	private static BunnyStateList Read(BunnyStateList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyStateList(), source);
				}
				Dictionary<int, BunnyState> original = obj.serializableItems;
				Dictionary<int, BunnyState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, BunnyState>();
				}
				int fieldNumber = source.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(source);
					KeyValuePair<int, BunnyState> value = Read(default(KeyValuePair<int, BunnyState>), source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, BunnyState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				if (original != items)
				{
					obj.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyStateList(), source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new BunnyStateList(), source);
		}
		return obj;
	}
	/// <summary>
	/// Uses the same field layout as BunnyStateList, so the bytes of either list decode as the
	/// other.
	/// </summary>
	private static void Write(BunnyInteractingList obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(BunnyInteractingList))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BunnyInteractingList), obj.GetType());
		}
		Dictionary<int, BunnyState> items = obj.serializableItems;
		if (items != null)
		{
			using (Dictionary<int, BunnyState>.Enumerator enumerator = items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, BunnyState> item = enumerator.Current;
					ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
					SubItemToken token = ProtoWriter.StartSubItem(null, dest);
					Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the interacting-bunny dictionary from repeated field-1 entries, under the same
	/// reuse and duplicate-key rules as the other list readers.
	/// </summary>
	private static BunnyInteractingList Read(BunnyInteractingList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyInteractingList(), source);
				}
				Dictionary<int, BunnyState> original = obj.serializableItems;
				Dictionary<int, BunnyState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, BunnyState>();
				}
				int fieldNumber = source.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(source);
					KeyValuePair<int, BunnyState> value = Read(default(KeyValuePair<int, BunnyState>), source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, BunnyState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				if (original != items)
				{
					obj.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new BunnyInteractingList(), source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new BunnyInteractingList(), source);
		}
		return obj;
	}
	/// <summary>
	/// Writes fields 1 to 8 of a furniture piece: guid, definition id, tile position, game
	/// rotation, quaternion rotation, gem count and two flags.
	/// </summary>
	private static void Write(FurnitureState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(FurnitureState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(FurnitureState), obj.GetType());
		}
		int guid = obj.guid;
		if (guid != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(guid, dest);
		}
		string furnitureDefID = obj.furnitureDefID;
		if (furnitureDefID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			ProtoWriter.WriteString(furnitureDefID, dest);
		}
		BVVector3 tilePos = obj.tilePos;
		if (tilePos != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			// tilePos is a BVVector3 and is written as a nested message under field 3.
			SubItemToken token = ProtoWriter.StartSubItem(tilePos, dest);
			Write(tilePos, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		float gameRotation = obj.gameRotation;
		if (gameRotation != 0f)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(gameRotation, dest);
		}
		BVQuaternion rotation = obj.rotation;
		if (rotation != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			// The rotation quaternion uses its own overload and token, so the two nested messages
			// never share a token.
			SubItemToken token2 = ProtoWriter.StartSubItem(rotation, dest);
			Write(rotation, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
		double currentGems = obj.currentGems;
		if (currentGems != 0.0)
		{
			// The Fixed64 wire type matches the 8-byte double that WriteDouble emits. A gem count
			// of exactly 0.0 is omitted.
			ProtoWriter.WriteFieldHeader(6, WireType.Fixed64, dest);
			ProtoWriter.WriteDouble(currentGems, dest);
		}
		// A flag is written only when it is true. A false flag is omitted and is not reset on
		// read.
		if (obj.didSetPlaceQuest)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(obj.didSetPlaceQuest, dest);
		}
		if (obj.didSetInteractQuest)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(obj.didSetInteractQuest, dest);
		}
	}
	/// <summary>
	/// Field numbers must match Write(FurnitureState). Fields 3 and 5 are nested messages, and
	/// fields 7 and 8 are booleans.
	/// </summary>
	private static FurnitureState Read(FurnitureState obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				obj.guid = source.ReadInt32();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				string furnitureDefID = source.ReadString();
				if (furnitureDefID != null)
				{
					obj.furnitureDefID = furnitureDefID;
				}
			}
			else if (num == 3)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				BVVector3 current = obj.tilePos;
				SubItemToken token = ProtoReader.StartSubItem(source);
				BVVector3 tilePos = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if (tilePos != null)
				{
					obj.tilePos = tilePos;
				}
			}
			else if (num == 4)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				obj.gameRotation = source.ReadSingle();
			}
			else if (num == 5)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				// The existing rotation is passed in so that the nested Read can merge into it,
				// and a null result keeps the old rotation.
				BVQuaternion current = obj.rotation;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				BVQuaternion rotation = Read(current, source);
				ProtoReader.EndSubItem(token2, source);
				if (rotation != null)
				{
					obj.rotation = rotation;
				}
			}
			else if (num == 6)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				// The value is decoded as the 8-byte double written under Fixed64.
				obj.currentGems = source.ReadDouble();
			}
			else if (num == 7)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				obj.didSetPlaceQuest = source.ReadBoolean();
			}
			else if (num == 8)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				obj.didSetInteractQuest = source.ReadBoolean();
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureState(), source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new FurnitureState(), source);
		}
		return obj;
	}
	/// <summary>
	/// Writes the furniture dictionary as repeated field-1 entry sub-messages. A null dictionary
	/// produces no output.
	/// </summary>
	private static void Write(FurnitureStateList obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(FurnitureStateList))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(FurnitureStateList), obj.GetType());
		}
		Dictionary<int, FurnitureState> items = obj.serializableItems;
		if (items != null)
		{
			using (Dictionary<int, FurnitureState>.Enumerator enumerator = items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, FurnitureState> item = enumerator.Current;
					ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
					SubItemToken token = ProtoWriter.StartSubItem(null, dest);
					Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Reads repeated field-1 entries into the existing or a new furniture dictionary. A key that
	/// repeats throws during Add.
	/// </summary>
	private static FurnitureStateList Read(FurnitureStateList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureStateList(), source);
				}
				Dictionary<int, FurnitureState> original = obj.serializableItems;
				Dictionary<int, FurnitureState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, FurnitureState>();
				}
				// Consecutive field-1 headers are consumed within this one branch until a
				// different field appears.
				int fieldNumber = source.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(source);
					KeyValuePair<int, FurnitureState> value = Read(default(KeyValuePair<int, FurnitureState>), source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, FurnitureState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				if (original != items)
				{
					obj.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					ProtoReader.NoteObject(obj = new FurnitureStateList(), source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ProtoReader.NoteObject(obj = new FurnitureStateList(), source);
		}
		return obj;
	}
	/// <summary>
	/// Writes a dance floor's guid, state, species id and reserved egg guid as fields 1 to 4. Zero
	/// ints and a null species id are omitted.
	/// </summary>
	private static void Write(DanceFloorState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(DanceFloorState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(DanceFloorState), obj.GetType());
		}
		int guid = obj.guid;
		if (guid != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(guid, dest);
		}
		int state = obj.state;
		if (state != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			// The state is stored as a plain int32 varint under field 2.
			ProtoWriter.WriteInt32(state, dest);
		}
		string speciesId = obj.speciesId;
		if (speciesId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			ProtoWriter.WriteString(speciesId, dest);
		}
		// A reserved egg guid of 0 is not written, so reading leaves that field at its existing
		// value.
		int eggReservedGuid = obj.eggReservedGuid;
		if (eggReservedGuid != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(eggReservedGuid, dest);
		}
	}
}
