using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using BVModels;

public sealed partial class BVSerializer : TypeModel
{
	/// <summary>
	/// Field numbers are the on-disk contract: 1 guid and 2 gemId as varints, 3 position as a
	/// sub-message. Renumbering makes older data load into the wrong fields. A scalar field that
	/// appears twice takes the last value.
	/// </summary>
	private static GemState Read(GemState obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					GemState tmp;
					obj = (tmp = new GemState());
					// NoteObject registers the new instance with the reader. The instance is
					// created on the first field, whichever field that is. So registration always
					// happens before any nested item is read.
					ProtoReader.NoteObject(tmp, source);
				}
				obj.guid = source.ReadInt32();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					GemState tmp2;
					obj = (tmp2 = new GemState());
					ProtoReader.NoteObject(tmp2, source);
				}
				obj.gemId = source.ReadInt32();
			}
			else if (num == 3)
			{
				if (obj == null)
				{
					GemState tmp3;
					obj = (tmp3 = new GemState());
					ProtoReader.NoteObject(tmp3, source);
				}
				GemState target = obj;
				// The current position is passed to the nested reader so it can fill an existing
				// object in place. The result is assigned only when non-null, so a sub-message
				// never clears a position already set.
				BVVector3 current = obj.position;
				SubItemToken token = ProtoReader.StartSubItem(source);
				BVVector3 position = BVSerializer.Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if (position != null)
				{
					target.position = position;
				}
			}
			else
			{
				// Unknown field numbers are skipped, so data with extra fields still loads. Those
				// extra values are not kept and are gone after the next save.
				if (obj == null)
				{
					GemState tmp4;
					obj = (tmp4 = new GemState());
					ProtoReader.NoteObject(tmp4, source);
				}
				source.SkipField();
			}
		}
		// An empty message, or one holding only unknown fields, still yields a new non-null
		// instance.
		if (obj == null)
		{
			GemState tmp5;
			obj = (tmp5 = new GemState());
			ProtoReader.NoteObject(tmp5, source);
		}
		return obj;
	}
	/// <summary>
	/// Each dictionary entry is written as a repeated field 1, length-delimited, with the key/value
	/// pair as a sub-message. A null dictionary and an empty one both write nothing, so the two
	/// look the same on disk. After loading, the field keeps whatever a new GemStateList starts
	/// with.
	/// </summary>
	private static void Write(GemStateList obj, ProtoWriter dest)
	{
		// Only the exact type is accepted and a subclass throws, because this method writes only
		// the fields listed here.
		if (obj.GetType() != typeof(GemStateList))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GemStateList), obj.GetType());
		}
		Dictionary<int, GemState> items = obj.serializableItems;
		if (items != null)
		{
			using (Dictionary<int, GemState>.Enumerator enumerator = items.GetEnumerator())
			{
				// Dictionary enumeration order is not specified, so the same contents may produce
				// different bytes between saves. The reader does not depend on entry order.
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, GemState> item = enumerator.Current;
					ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
					SubItemToken token = ProtoWriter.StartSubItem(null, dest);
					BVSerializer.Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	private static GemStateList Read(GemStateList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					GemStateList tmp;
					obj = (tmp = new GemStateList());
					ProtoReader.NoteObject(tmp, source);
				}
				GemStateList target = obj;
				// An existing dictionary is reused, not replaced. A new one is created and
				// assigned only when the field was null.
				Dictionary<int, GemState> original = target.serializableItems;
				Dictionary<int, GemState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, GemState>();
				}
				// TryReadFieldHeader keeps consuming field 1 while the very next header is field
				// 1, so a run of entries is read in one pass. If other fields come between
				// entries, the outer loop enters this branch again. The dictionary was stored back
				// on the target, so the same one keeps filling.
				int fieldNumber = source.FieldNumber;
				// Dictionary's ICollection Add throws ArgumentException when the key is already
				// present. A save holding the same key twice fails here, and so does a load into a
				// list whose dictionary already has that key. Entries are appended to whatever the
				// dictionary already holds; nothing is cleared first.
				do
				{
					KeyValuePair<int, GemState> keyValuePair = default(KeyValuePair<int, GemState>);
					SubItemToken token = ProtoReader.StartSubItem(source);
					KeyValuePair<int, GemState> value = BVSerializer.Read(keyValuePair, source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, GemState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				if (original != items)
				{
					target.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					GemStateList tmp2;
					obj = (tmp2 = new GemStateList());
					ProtoReader.NoteObject(tmp2, source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			GemStateList tmp3;
			obj = (tmp3 = new GemStateList());
			ProtoReader.NoteObject(tmp3, source);
		}
		return obj;
	}
	/// <summary>
	/// Defaults are left out, so a volume of exactly 0 is not written. After loading, that field
	/// keeps whatever a new AudioState starts with. -0f compares equal to 0f and is also dropped,
	/// while NaN is not equal to 0 and is written. Example: musicVolumeSetting 0.5 writes tag 0x0D
	/// ((1&lt;&lt;3)|5) and then four little-endian float bytes, 5 bytes in all.
	/// </summary>
	private static void Write(AudioState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(AudioState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(AudioState), obj.GetType());
		}
		float num = obj.musicVolumeSetting;
		if (num != 0f)
		{
			// A float always uses Fixed32, four bytes whatever the value, so the reader must call
			// ReadSingle for this field number.
			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(num, dest);
		}
		float num2 = obj.soundFXVolumeSetting;
		if (num2 != 0f)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(num2, dest);
		}
	}
	private static AudioState Read(AudioState obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					AudioState tmp;
					obj = (tmp = new AudioState());
					ProtoReader.NoteObject(tmp, source);
				}
				obj.musicVolumeSetting = source.ReadSingle();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					AudioState tmp2;
					obj = (tmp2 = new AudioState());
					ProtoReader.NoteObject(tmp2, source);
				}
				obj.soundFXVolumeSetting = source.ReadSingle();
			}
			else
			{
				if (obj == null)
				{
					AudioState tmp3;
					obj = (tmp3 = new AudioState());
					ProtoReader.NoteObject(tmp3, source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			AudioState tmp4;
			obj = (tmp4 = new AudioState());
			ProtoReader.NoteObject(tmp4, source);
		}
		return obj;
	}
	/// <summary>
	/// Ints are written as varints and zero is omitted. A negative value is sign-extended to 64
	/// bits. For example, interactiveNodeIdx = -1 takes the tag 0x40 ((8&lt;&lt;3)|0) plus 10
	/// bytes.
	/// </summary>
	private static void Write(BunnyState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(BunnyState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BunnyState), obj.GetType());
		}
		int num = obj.guid;
		if (num != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num, dest);
		}
		int num2 = obj.experience;
		if (num2 != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num2, dest);
		}
		float num3 = obj.energy;
		if (num3 != 0f)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(num3, dest);
		}
		// A null string is omitted, but an empty string is still written. It becomes its tag plus
		// a zero length byte: 0x22 0x00 for field 4.
		string bunnyDefID = obj.bunnyDefID;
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
		// The sub-item is started with the position instance itself, unlike the dictionary
		// entries, which pass none.
		BVVector3 position = obj.position;
		if (position != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(position, dest);
			BVSerializer.Write(position, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		int num4 = obj.interactFurnitureGuid;
		if (num4 != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num4, dest);
		}
		int num5 = obj.interactiveNodeIdx;
		if (num5 != 0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num5, dest);
		}
	}
	/// <summary>
	/// Field numbers must match Write(BunnyState): 1 guid, 2 experience, 3 energy, 4 bunnyDefID, 5
	/// name, 6 position, 7 interactFurnitureGuid, 8 interactiveNodeIdx.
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
					BunnyState tmp;
					obj = (tmp = new BunnyState());
					ProtoReader.NoteObject(tmp, source);
				}
				obj.guid = source.ReadInt32();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					BunnyState tmp2;
					obj = (tmp2 = new BunnyState());
					ProtoReader.NoteObject(tmp2, source);
				}
				obj.experience = source.ReadInt32();
			}
			else if (num == 3)
			{
				if (obj == null)
				{
					BunnyState tmp3;
					obj = (tmp3 = new BunnyState());
					ProtoReader.NoteObject(tmp3, source);
				}
				obj.energy = source.ReadSingle();
			}
			else if (num == 4)
			{
				if (obj == null)
				{
					BunnyState tmp4;
					obj = (tmp4 = new BunnyState());
					ProtoReader.NoteObject(tmp4, source);
				}
				BunnyState target = obj;
				// The field is assigned only when a non-null string comes back, so a stored name
				// or id is never replaced with null.
				string bunnyDefID = source.ReadString();
				if (bunnyDefID != null)
				{
					target.bunnyDefID = bunnyDefID;
				}
			}
			else if (num == 5)
			{
				if (obj == null)
				{
					BunnyState tmp5;
					obj = (tmp5 = new BunnyState());
					ProtoReader.NoteObject(tmp5, source);
				}
				BunnyState target = obj;
				string name = source.ReadString();
				if (name != null)
				{
					target.name = name;
				}
			}
			else if (num == 6)
			{
				if (obj == null)
				{
					BunnyState tmp6;
					obj = (tmp6 = new BunnyState());
					ProtoReader.NoteObject(tmp6, source);
				}
				BunnyState target = obj;
				BVVector3 current = obj.position;
				SubItemToken token = ProtoReader.StartSubItem(source);
				BVVector3 position = BVSerializer.Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if (position != null)
				{
					target.position = position;
				}
			}
			else if (num == 7)
			{
				if (obj == null)
				{
					BunnyState tmp7;
					obj = (tmp7 = new BunnyState());
					ProtoReader.NoteObject(tmp7, source);
				}
				obj.interactFurnitureGuid = source.ReadInt32();
			}
			else if (num == 8)
			{
				if (obj == null)
				{
					BunnyState tmp8;
					obj = (tmp8 = new BunnyState());
					ProtoReader.NoteObject(tmp8, source);
				}
				obj.interactiveNodeIdx = source.ReadInt32();
			}
			else
			{
				if (obj == null)
				{
					BunnyState tmp9;
					obj = (tmp9 = new BunnyState());
					ProtoReader.NoteObject(tmp9, source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			BunnyState tmp10;
			obj = (tmp10 = new BunnyState());
			ProtoReader.NoteObject(tmp10, source);
		}
		return obj;
	}
	/// <summary>
	/// BunnyStateList and BunnyInteractingList use the same layout, repeated field 1 holding
	/// key/value pairs. Their bytes cannot tell one from the other.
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
					BVSerializer.Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	private static BunnyStateList Read(BunnyStateList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					BunnyStateList tmp;
					obj = (tmp = new BunnyStateList());
					ProtoReader.NoteObject(tmp, source);
				}
				BunnyStateList target = obj;
				Dictionary<int, BunnyState> original = target.serializableItems;
				Dictionary<int, BunnyState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, BunnyState>();
				}
				int fieldNumber = source.FieldNumber;
				do
				{
					KeyValuePair<int, BunnyState> keyValuePair = default(KeyValuePair<int, BunnyState>);
					SubItemToken token = ProtoReader.StartSubItem(source);
					KeyValuePair<int, BunnyState> value = BVSerializer.Read(keyValuePair, source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, BunnyState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				if (original != items)
				{
					target.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					BunnyStateList tmp2;
					obj = (tmp2 = new BunnyStateList());
					ProtoReader.NoteObject(tmp2, source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			BunnyStateList tmp3;
			obj = (tmp3 = new BunnyStateList());
			ProtoReader.NoteObject(tmp3, source);
		}
		return obj;
	}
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
					BVSerializer.Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	private static BunnyInteractingList Read(BunnyInteractingList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					BunnyInteractingList tmp;
					obj = (tmp = new BunnyInteractingList());
					ProtoReader.NoteObject(tmp, source);
				}
				BunnyInteractingList target = obj;
				Dictionary<int, BunnyState> original = target.serializableItems;
				Dictionary<int, BunnyState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, BunnyState>();
				}
				int fieldNumber = source.FieldNumber;
				do
				{
					KeyValuePair<int, BunnyState> keyValuePair = default(KeyValuePair<int, BunnyState>);
					SubItemToken token = ProtoReader.StartSubItem(source);
					KeyValuePair<int, BunnyState> value = BVSerializer.Read(keyValuePair, source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, BunnyState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				if (original != items)
				{
					target.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					BunnyInteractingList tmp2;
					obj = (tmp2 = new BunnyInteractingList());
					ProtoReader.NoteObject(tmp2, source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			BunnyInteractingList tmp3;
			obj = (tmp3 = new BunnyInteractingList());
			ProtoReader.NoteObject(tmp3, source);
		}
		return obj;
	}
	private static void Write(FurnitureState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(FurnitureState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(FurnitureState), obj.GetType());
		}
		int num = obj.guid;
		if (num != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num, dest);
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
			SubItemToken token = ProtoWriter.StartSubItem(tilePos, dest);
			BVSerializer.Write(tilePos, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		float num2 = obj.gameRotation;
		if (num2 != 0f)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(num2, dest);
		}
		BVQuaternion rotation = obj.rotation;
		if (rotation != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(rotation, dest);
			BVSerializer.Write(rotation, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
		// currentGems is a double, so it goes out as Fixed64: tag 0x31 ((6<<3)|1) plus 8 bytes.
		double num3 = obj.currentGems;
		if (num3 != 0.0)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Fixed64, dest);
			ProtoWriter.WriteDouble(num3, dest);
		}
		// Booleans are written only when true, so false never appears on disk. A load leaves the
		// flag at the starting value of a new FurnitureState.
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
	/// Field numbers must match Write(FurnitureState): 1 guid, 2 furnitureDefID, 3 tilePos, 4
	/// gameRotation, 5 rotation, 6 currentGems, 7 didSetPlaceQuest, 8 didSetInteractQuest.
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
					FurnitureState tmp;
					obj = (tmp = new FurnitureState());
					ProtoReader.NoteObject(tmp, source);
				}
				obj.guid = source.ReadInt32();
			}
			else if (num == 2)
			{
				if (obj == null)
				{
					FurnitureState tmp2;
					obj = (tmp2 = new FurnitureState());
					ProtoReader.NoteObject(tmp2, source);
				}
				FurnitureState target = obj;
				string furnitureDefID = source.ReadString();
				if (furnitureDefID != null)
				{
					target.furnitureDefID = furnitureDefID;
				}
			}
			else if (num == 3)
			{
				if (obj == null)
				{
					FurnitureState tmp3;
					obj = (tmp3 = new FurnitureState());
					ProtoReader.NoteObject(tmp3, source);
				}
				FurnitureState target = obj;
				BVVector3 current = obj.tilePos;
				SubItemToken token = ProtoReader.StartSubItem(source);
				BVVector3 tilePos = BVSerializer.Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if (tilePos != null)
				{
					target.tilePos = tilePos;
				}
			}
			else if (num == 4)
			{
				if (obj == null)
				{
					FurnitureState tmp4;
					obj = (tmp4 = new FurnitureState());
					ProtoReader.NoteObject(tmp4, source);
				}
				obj.gameRotation = source.ReadSingle();
			}
			else if (num == 5)
			{
				if (obj == null)
				{
					FurnitureState tmp5;
					obj = (tmp5 = new FurnitureState());
					ProtoReader.NoteObject(tmp5, source);
				}
				FurnitureState target = obj;
				// As with tilePos, the existing rotation is passed in to be filled, and it is
				// replaced only by a non-null result.
				BVQuaternion current = obj.rotation;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				BVQuaternion rotation = BVSerializer.Read(current, source);
				ProtoReader.EndSubItem(token2, source);
				if (rotation != null)
				{
					target.rotation = rotation;
				}
			}
			else if (num == 6)
			{
				if (obj == null)
				{
					FurnitureState tmp6;
					obj = (tmp6 = new FurnitureState());
					ProtoReader.NoteObject(tmp6, source);
				}
				obj.currentGems = source.ReadDouble();
			}
			else if (num == 7)
			{
				if (obj == null)
				{
					FurnitureState tmp7;
					obj = (tmp7 = new FurnitureState());
					ProtoReader.NoteObject(tmp7, source);
				}
				obj.didSetPlaceQuest = source.ReadBoolean();
			}
			else if (num == 8)
			{
				if (obj == null)
				{
					FurnitureState tmp8;
					obj = (tmp8 = new FurnitureState());
					ProtoReader.NoteObject(tmp8, source);
				}
				obj.didSetInteractQuest = source.ReadBoolean();
			}
			else
			{
				if (obj == null)
				{
					FurnitureState tmp9;
					obj = (tmp9 = new FurnitureState());
					ProtoReader.NoteObject(tmp9, source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			FurnitureState tmp10;
			obj = (tmp10 = new FurnitureState());
			ProtoReader.NoteObject(tmp10, source);
		}
		return obj;
	}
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
					BVSerializer.Write(item, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	private static FurnitureStateList Read(FurnitureStateList obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					FurnitureStateList tmp;
					obj = (tmp = new FurnitureStateList());
					ProtoReader.NoteObject(tmp, source);
				}
				FurnitureStateList target = obj;
				Dictionary<int, FurnitureState> original = target.serializableItems;
				Dictionary<int, FurnitureState> items = original;
				if (items == null)
				{
					items = new Dictionary<int, FurnitureState>();
				}
				int fieldNumber = source.FieldNumber;
				do
				{
					KeyValuePair<int, FurnitureState> keyValuePair = default(KeyValuePair<int, FurnitureState>);
					SubItemToken token = ProtoReader.StartSubItem(source);
					KeyValuePair<int, FurnitureState> value = BVSerializer.Read(keyValuePair, source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, FurnitureState>>)items).Add(value);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				if (original != items)
				{
					target.serializableItems = items;
				}
			}
			else
			{
				if (obj == null)
				{
					FurnitureStateList tmp2;
					obj = (tmp2 = new FurnitureStateList());
					ProtoReader.NoteObject(tmp2, source);
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			FurnitureStateList tmp3;
			obj = (tmp3 = new FurnitureStateList());
			ProtoReader.NoteObject(tmp3, source);
		}
		return obj;
	}
	/// <summary>
	/// Fields are 1 guid, 2 state, 3 speciesId and 4 eggReservedGuid. Each is omitted when it is 0
	/// or null.
	/// </summary>
	private static void Write(DanceFloorState obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(DanceFloorState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(DanceFloorState), obj.GetType());
		}
		int num = obj.guid;
		if (num != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num, dest);
		}
		int num2 = obj.state;
		if (num2 != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num2, dest);
		}
		string speciesId = obj.speciesId;
		if (speciesId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			ProtoWriter.WriteString(speciesId, dest);
		}
		int num3 = obj.eggReservedGuid;
		if (num3 != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(num3, dest);
		}
	}
}
