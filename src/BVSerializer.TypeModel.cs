/*
 * A protobuf-net TypeModel that gives each model type an integer key and sends serialization and
 * deserialization to a per-type static Write or Read method. The constructor fills knownTypes, and
 * GetKeyImpl returns a type's position in that array. Serialize and Deserialize switch on that
 * same position, so the array order and the case numbers must always match. EggState's Write emits
 * only fields that differ from zero or null. Its Read loops over field headers and creates the
 * target object lazily. Boxed KeyValuePair structs are read through Read*Pair helpers, which
 * replace a null value with default before unboxing.
 */
using BVModels;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class BVSerializer : TypeModel
{
	/// <summary>
	/// Writes an EggState as up to four protobuf fields. Fields 1 guid, 2 danceFloorGuid and 3
	/// state are varints, and field 4 speciesId is a length-delimited string. An EggState whose
	/// ints are all zero and whose speciesId is null produces no bytes.
	/// </summary>
	private static void Write(EggState obj, ProtoWriter dest)
	{
		// Accepts only exact EggState instances. A derived instance makes ThrowUnexpectedSubtype
		// throw instead of being written with only the base fields.
		if (obj.GetType() != typeof(EggState))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(EggState), obj.GetType());
		}
		// One local is reused for the three int fields, which are written in field-number order 1,
		// 2, 3.
		int value = obj.guid;
		// Zero is omitted, so guid 0 writes no field-1 bytes. On read, the field then keeps
		// whatever value the EggState already had, which for a new instance is its constructor
		// value.
		if (value != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			// As a protobuf int32 varint, a negative value such as -1 is encoded in ten bytes,
			// while small positive values such as 5 take one byte.
			ProtoWriter.WriteInt32(value, dest);
		}
		value = obj.danceFloorGuid;
		if (value != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value, dest);
		}
		value = obj.state;
		if (value != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value, dest);
		}
		// Only null is skipped: an empty speciesId is still written, as a field-4 header followed
		// by length zero.
		string speciesId = obj.speciesId;
		if (speciesId != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			ProtoWriter.WriteString(speciesId, dest);
		}
	}

	/// <summary>
	/// Fills obj, or a new EggState when obj is null, from the fields of the current message, and
	/// returns it. Fields may arrive in any order, and each one overwrites the matching member.
	/// </summary>
	private static EggState Read(EggState obj, ProtoReader source)
	{
		int num;
		// ReadFieldHeader returns zero or less at the end of the current message, which ends the
		// loop. Each positive result is a field number.
		while ((num = source.ReadFieldHeader()) > 0)
		{
			// The field numbers here must match the ones Write uses: 1 guid, 2 danceFloorGuid, 3
			// state, 4 speciesId.
			switch (num)
			{
			case 1:
				// Every branch creates and registers the object before assigning to it. This way
				// the first field seen, whatever its number, decides when the instance exists.
				if (obj == null)
				{
					EggState created = new EggState();
					// NoteObject registers the new instance with the reader before any member is
					// set, so the reader knows the object as soon as it exists.
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// If field 1 appears twice, the later value wins. For example, guid 3 then guid 8
				// leaves guid at 8.
				obj.guid = source.ReadInt32();
				break;
			case 2:
				if (obj == null)
				{
					EggState created = new EggState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.danceFloorGuid = source.ReadInt32();
				break;
			case 3:
				if (obj == null)
				{
					EggState created = new EggState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.state = source.ReadInt32();
				break;
			case 4:
			{
				if (obj == null)
				{
					EggState created = new EggState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				string speciesId = source.ReadString();
				// A null result leaves any speciesId already on a passed-in obj unchanged rather
				// than clearing it.
				if (speciesId != null)
				{
					obj.speciesId = speciesId;
				}
				break;
			}
			// Unknown field numbers are skipped and their data is discarded. The object is still
			// created, so a message with only unknown fields yields an EggState, not null.
			default:
				if (obj == null)
				{
					EggState created = new EggState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				source.SkipField();
				break;
			}
		}
		// A message with no fields at all still returns a fresh, registered EggState, so this
		// method never returns null.
		if (obj == null)
		{
			EggState created = obj = new EggState();
			ProtoReader.NoteObject(created, source);
		}
		return obj;
	}

	/// <summary>
	/// Array.IndexOf compares types exactly. A listed type gets its position, for example EggState
	/// gets 56, while a type not in knownTypes, including a subclass of a listed one, gets -1.
	/// </summary>
	protected override int GetKeyImpl(Type type)
	{
		return Array.IndexOf(knownTypes, type);
	}

	/// <summary>
	/// key is the position GetKeyImpl returned, and value is cast to the type stored at that
	/// position. A key outside 0 to 56 matches no case, so nothing is written and nothing is
	/// thrown.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest)
	{
		switch (key)
		{
		case 0:
			// Key 0 is typeof(object), so value is passed through without a cast.
			Write(value, dest);
			break;
		case 1:
			Write((GlobalState)value, dest);
			break;
		case 2:
			Write((DeviceList)value, dest);
			break;
		case 3:
			Write((GameCamera)value, dest);
			break;
		case 4:
			Write((PlayerDataObj)value, dest);
			break;
		case 5:
			Write((InventoryItemObj)value, dest);
			break;
		case 6:
			Write((InventoryList)value, dest);
			break;
		case 7:
			Write((GameState)value, dest);
			break;
		case 8:
			Write((GuidControl)value, dest);
			break;
		case 9:
			Write((ZoneGridState)value, dest);
			break;
		case 10:
			Write((ZoneGridStateList)value, dest);
			break;
		case 11:
			Write((ZoneGridTag)value, dest);
			break;
		case 12:
			Write((ZoneGridTaggedList)value, dest);
			break;
		case 13:
			Write((GemState)value, dest);
			break;
		case 14:
			Write((GemStateList)value, dest);
			break;
		case 15:
			Write((AudioState)value, dest);
			break;
		case 16:
			Write((BunnyState)value, dest);
			break;
		case 17:
			Write((BunnyStateList)value, dest);
			break;
		case 18:
			Write((BunnyInteractingList)value, dest);
			break;
		case 19:
			Write((FurnitureState)value, dest);
			break;
		case 20:
			Write((FurnitureStateList)value, dest);
			break;
		case 21:
			Write((DanceFloorState)value, dest);
			break;
		case 22:
			Write((DanceFloorStateList)value, dest);
			break;
		case 23:
			Write((PlantPatchState)value, dest);
			break;
		case 24:
			Write((PlantPatchStateList)value, dest);
			break;
		case 25:
			Write((BugCollectableState)value, dest);
			break;
		case 26:
			Write((BugCollectionList)value, dest);
			break;
		case 27:
			Write((BugState)value, dest);
			break;
		case 28:
			Write((BugStateList)value, dest);
			break;
		case 29:
			Write((QuestStateList)value, dest);
			break;
		case 30:
			Write((EggStateList)value, dest);
			break;
		case 31:
			Write((SeqPopUpStateList)value, dest);
			break;
		case 32:
			Write((SeqPopUpState)value, dest);
			break;
		case 33:
			Write((BVVector2)value, dest);
			break;
		case 34:
			Write((BVVector3)value, dest);
			break;
		case 35:
			Write((BVQuaternion)value, dest);
			break;
		case 36:
			Write((CountState)value, dest);
			break;
		case 37:
			Write((CountStateList)value, dest);
			break;
		case 38:
			Write((CachedSocialBuddy)value, dest);
			break;
		case 39:
			// Unboxing to a KeyValuePair struct throws NullReferenceException if value is null.
			// Unlike Deserialize, this path has no null-substituting helper.
			Write((KeyValuePair<string, SocialAccount>)value, dest);
			break;
		case 40:
			Write((GCBuddy)value, dest);
			break;
		case 41:
			Write((KeyValuePair<int, ZoneGridState>)value, dest);
			break;
		case 42:
			Write((KeyValuePair<int, ZoneGridTag>)value, dest);
			break;
		case 43:
			Write((KeyValuePair<int, GemState>)value, dest);
			break;
		case 44:
			Write((KeyValuePair<int, BunnyState>)value, dest);
			break;
		case 45:
			Write((KeyValuePair<int, FurnitureState>)value, dest);
			break;
		case 46:
			Write((KeyValuePair<int, DanceFloorState>)value, dest);
			break;
		case 47:
			Write((KeyValuePair<int, PlantPatchState>)value, dest);
			break;
		case 48:
			Write((KeyValuePair<int, BugCollectableState>)value, dest);
			break;
		case 49:
			Write((KeyValuePair<int, BugState>)value, dest);
			break;
		case 50:
			Write((KeyValuePair<int, QuestState>)value, dest);
			break;
		case 51:
			Write((KeyValuePair<int, EggState>)value, dest);
			break;
		case 52:
			Write((KeyValuePair<int, SeqPopUpState>)value, dest);
			break;
		case 53:
			Write((KeyValuePair<int, CountState>)value, dest);
			break;
		case 54:
			Write((SocialAccount)value, dest);
			break;
		case 55:
			Write((QuestState)value, dest);
			break;
		case 56:
			Write((EggState)value, dest);
			break;
		}
	}

	/// <summary>
	/// value is an existing instance to merge into, or null. The returned object may be a new
	/// instance, and an unknown key returns null without reading anything.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoReader source)
	{
		switch (key)
		{
		case 0:
			return Read(value, source);
		case 1:
			return Read((GlobalState)value, source);
		case 2:
			return Read((DeviceList)value, source);
		case 3:
			return Read((GameCamera)value, source);
		case 4:
			return Read((PlayerDataObj)value, source);
		case 5:
			return Read((InventoryItemObj)value, source);
		case 6:
			return Read((InventoryList)value, source);
		case 7:
			return Read((GameState)value, source);
		case 8:
			return Read((GuidControl)value, source);
		case 9:
			return Read((ZoneGridState)value, source);
		case 10:
			return Read((ZoneGridStateList)value, source);
		case 11:
			return Read((ZoneGridTag)value, source);
		case 12:
			return Read((ZoneGridTaggedList)value, source);
		case 13:
			return Read((GemState)value, source);
		case 14:
			return Read((GemStateList)value, source);
		case 15:
			return Read((AudioState)value, source);
		case 16:
			return Read((BunnyState)value, source);
		case 17:
			return Read((BunnyStateList)value, source);
		case 18:
			return Read((BunnyInteractingList)value, source);
		case 19:
			return Read((FurnitureState)value, source);
		case 20:
			return Read((FurnitureStateList)value, source);
		case 21:
			return Read((DanceFloorState)value, source);
		case 22:
			return Read((DanceFloorStateList)value, source);
		case 23:
			return Read((PlantPatchState)value, source);
		case 24:
			return Read((PlantPatchStateList)value, source);
		case 25:
			return Read((BugCollectableState)value, source);
		case 26:
			return Read((BugCollectionList)value, source);
		case 27:
			return Read((BugState)value, source);
		case 28:
			return Read((BugStateList)value, source);
		case 29:
			return Read((QuestStateList)value, source);
		case 30:
			return Read((EggStateList)value, source);
		case 31:
			return Read((SeqPopUpStateList)value, source);
		case 32:
			return Read((SeqPopUpState)value, source);
		case 33:
			return Read((BVVector2)value, source);
		case 34:
			return Read((BVVector3)value, source);
		case 35:
			return Read((BVQuaternion)value, source);
		case 36:
			return Read((CountState)value, source);
		case 37:
			return Read((CountStateList)value, source);
		case 38:
			return Read((CachedSocialBuddy)value, source);
		case 39:
			// KeyValuePair keys go through helpers because casting a null object straight to a
			// struct type would throw before Read could run.
			return ReadSocialAccountPair(value, source);
		case 40:
			return Read((GCBuddy)value, source);
		case 41:
			return ReadZoneGridStatePair(value, source);
		case 42:
			return ReadZoneGridTagPair(value, source);
		case 43:
			return ReadGemStatePair(value, source);
		case 44:
			return ReadBunnyStatePair(value, source);
		case 45:
			return ReadFurnitureStatePair(value, source);
		case 46:
			return ReadDanceFloorStatePair(value, source);
		case 47:
			return ReadPlantPatchStatePair(value, source);
		case 48:
			return ReadBugCollectableStatePair(value, source);
		case 49:
			return ReadBugStatePair(value, source);
		case 50:
			return ReadQuestStatePair(value, source);
		case 51:
			return ReadEggStatePair(value, source);
		case 52:
			return ReadSeqPopUpStatePair(value, source);
		case 53:
			return ReadCountStatePair(value, source);
		case 54:
			return Read((SocialAccount)value, source);
		case 55:
			return Read((QuestState)value, source);
		case 56:
			return Read((EggState)value, source);
		default:
			return null;
		}
	}

	/// <summary>
	/// A non-null value is unboxed into a copy of the pair. A null value is replaced by
	/// default(KeyValuePair&lt;string, SocialAccount&gt;), whose key and value are both null.
	/// Read's struct result is boxed when it is returned as object.
	/// </summary>
	internal static object ReadSocialAccountPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, SocialAccount>)value, source);
		}
		return Read(default(KeyValuePair<string, SocialAccount>), source);
	}

	/// <summary>
	/// Same pattern for int keys: the default pair here has key 0 and a null ZoneGridState value.
	/// </summary>
	internal static object ReadZoneGridStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, ZoneGridState>)value, source);
		}
		return Read(default(KeyValuePair<int, ZoneGridState>), source);
	}

	internal static object ReadZoneGridTagPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, ZoneGridTag>)value, source);
		}
		return Read(default(KeyValuePair<int, ZoneGridTag>), source);
	}

	internal static object ReadGemStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, GemState>)value, source);
		}
		return Read(default(KeyValuePair<int, GemState>), source);
	}

	internal static object ReadBunnyStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, BunnyState>)value, source);
		}
		return Read(default(KeyValuePair<int, BunnyState>), source);
	}

	internal static object ReadFurnitureStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, FurnitureState>)value, source);
		}
		return Read(default(KeyValuePair<int, FurnitureState>), source);
	}

	internal static object ReadDanceFloorStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, DanceFloorState>)value, source);
		}
		return Read(default(KeyValuePair<int, DanceFloorState>), source);
	}

	internal static object ReadPlantPatchStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, PlantPatchState>)value, source);
		}
		return Read(default(KeyValuePair<int, PlantPatchState>), source);
	}

	internal static object ReadBugCollectableStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, BugCollectableState>)value, source);
		}
		return Read(default(KeyValuePair<int, BugCollectableState>), source);
	}

	internal static object ReadBugStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, BugState>)value, source);
		}
		return Read(default(KeyValuePair<int, BugState>), source);
	}

	internal static object ReadQuestStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, QuestState>)value, source);
		}
		return Read(default(KeyValuePair<int, QuestState>), source);
	}

	/// <summary>
	/// The default EggState pair is key 0 with a null value. Read receives it by value, so the
	/// result has to come back through the return value, not through value.
	/// </summary>
	internal static object ReadEggStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, EggState>)value, source);
		}
		return Read(default(KeyValuePair<int, EggState>), source);
	}

	internal static object ReadSeqPopUpStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, SeqPopUpState>)value, source);
		}
		return Read(default(KeyValuePair<int, SeqPopUpState>), source);
	}

	/// <summary>
	/// This is the last of the pair helpers. Each one differs only in the KeyValuePair type it
	/// unboxes, and each matches a KeyValuePair entry in knownTypes.
	/// </summary>
	internal static object ReadCountStatePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, CountState>)value, source);
		}
		return Read(default(KeyValuePair<int, CountState>), source);
	}

	/// <summary>
	/// The position of each entry in this array is the key for that type. Inserting, removing or
	/// reordering entries shifts every later key, so the cases in Serialize and Deserialize would
	/// have to be renumbered to match.
	/// </summary>
	public BVSerializer()
	{
		// The array has 57 entries, giving keys 0 to 56. Position 0 is object, and EggState ends
		// the list at 56, the highest key the switches handle.
		knownTypes = new Type[57]
		{
			typeof(object),
			typeof(GlobalState),
			typeof(DeviceList),
			typeof(GameCamera),
			typeof(PlayerDataObj),
			typeof(InventoryItemObj),
			typeof(InventoryList),
			typeof(GameState),
			typeof(GuidControl),
			typeof(ZoneGridState),
			typeof(ZoneGridStateList),
			typeof(ZoneGridTag),
			typeof(ZoneGridTaggedList),
			typeof(GemState),
			typeof(GemStateList),
			typeof(AudioState),
			typeof(BunnyState),
			typeof(BunnyStateList),
			typeof(BunnyInteractingList),
			typeof(FurnitureState),
			typeof(FurnitureStateList),
			typeof(DanceFloorState),
			typeof(DanceFloorStateList),
			typeof(PlantPatchState),
			typeof(PlantPatchStateList),
			typeof(BugCollectableState),
			typeof(BugCollectionList),
			typeof(BugState),
			typeof(BugStateList),
			typeof(QuestStateList),
			typeof(EggStateList),
			typeof(SeqPopUpStateList),
			typeof(SeqPopUpState),
			typeof(BVVector2),
			typeof(BVVector3),
			typeof(BVQuaternion),
			typeof(CountState),
			typeof(CountStateList),
			typeof(CachedSocialBuddy),
			typeof(KeyValuePair<string, SocialAccount>),
			typeof(GCBuddy),
			typeof(KeyValuePair<int, ZoneGridState>),
			typeof(KeyValuePair<int, ZoneGridTag>),
			typeof(KeyValuePair<int, GemState>),
			typeof(KeyValuePair<int, BunnyState>),
			typeof(KeyValuePair<int, FurnitureState>),
			typeof(KeyValuePair<int, DanceFloorState>),
			typeof(KeyValuePair<int, PlantPatchState>),
			typeof(KeyValuePair<int, BugCollectableState>),
			typeof(KeyValuePair<int, BugState>),
			typeof(KeyValuePair<int, QuestState>),
			typeof(KeyValuePair<int, EggState>),
			typeof(KeyValuePair<int, SeqPopUpState>),
			typeof(KeyValuePair<int, CountState>),
			typeof(SocialAccount),
			typeof(QuestState),
			typeof(EggState)
		};
	}
}
