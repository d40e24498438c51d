/*
 * Serializes a save-data model to and from protobuf with protobuf-net's ProtoWriter and
 * ProtoReader, one Write and one Read overload per model type. Each Write emits only members that
 * differ from their default as tagged fields and frames nested objects with
 * StartSubItem/EndSubItem, recursing into the overload for the member's type. Each Read loops over
 * field headers until the reader reports the end of the current message, dispatches on field
 * number, and merges into the instance it was given, creating and registering one through
 * NoteObject on first need. Repeated members go out as one tagged field per element and are read
 * back by draining consecutive headers with the same number.
 */
using System;
using System.Collections.Generic;
using BVModels;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class BVSerializer : TypeModel
{
	private readonly Type[] knownTypes;

	/// <summary>
	/// Emits no fields at all, so a plain object becomes an empty message; any subclass instance is
	/// rejected through ThrowUnexpectedSubtype instead of being written.
	/// </summary>
	private static void Write(object obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(object))
		{
			ThrowUnexpectedSubtype(typeof(object), obj.GetType());
		}
	}

	/// <summary>
	/// Consumes and discards every field, returning the given object or a fresh one, so the result
	/// is never null.
	/// </summary>
	private static object Read(object obj, ProtoReader source)
	{
		int fieldNumber;
		// ReadFieldHeader yields 0 at the end of the message or the current sub-item, which is
		// what ends this loop.
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				object created = new object();
				ProtoReader.NoteObject(created, source);
				obj = created;
			}
			source.SkipField();
		}
		// An empty payload reaches here with obj still null, so a new instance is still returned.
		if (obj == null)
		{
			object created = new object();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// Field numbers 1 to 14, 17, 19 and 20 are written, and the Read overload below uses the same
	/// numbers. Null, zero and false members are omitted, so reading into an existing instance
	/// leaves those members unchanged: an instance already holding lastSystemTime 5.0 keeps 5.0
	/// when the stream came from a 0.0 value.
	/// </summary>
	private static void Write(GlobalState obj, ProtoWriter dest)
	{
		// Only the exact type is accepted, because a derived type's extra members would otherwise
		// be silently dropped.
		if (obj.GetType() != typeof(GlobalState))
		{
			ThrowUnexpectedSubtype(typeof(GlobalState), obj.GetType());
		}
		PlayerDataObj playerData = obj.playerData;
		if (playerData != null)
		{
			// WireType.String is the length-delimited wire type, used here for the nested message.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// The token returned by StartSubItem must go to the matching EndSubItem, and sub-items
			// must close in reverse order of opening.
			SubItemToken playerDataToken = ProtoWriter.StartSubItem(playerData, dest);
			Write(playerData, dest);
			ProtoWriter.EndSubItem(playerDataToken, dest);
		}
		GameState gameData = obj.gameData;
		if (gameData != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken gameDataToken = ProtoWriter.StartSubItem(gameData, dest);
			Write(gameData, dest);
			ProtoWriter.EndSubItem(gameDataToken, dest);
		}
		string gcAlias = obj.gcAlias;
		if (gcAlias != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			ProtoWriter.WriteString(gcAlias, dest);
		}
		string gcId = obj.gcId;
		if (gcId != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			ProtoWriter.WriteString(gcId, dest);
		}
		string bvId = obj.bvId;
		if (bvId != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			ProtoWriter.WriteString(bvId, dest);
		}
		string dataVersion = obj.dataVersion;
		if (dataVersion != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
			ProtoWriter.WriteString(dataVersion, dest);
		}
		DeviceList devices = obj.devices;
		if (devices != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
			SubItemToken devicesToken = ProtoWriter.StartSubItem(devices, dest);
			Write(devices, dest);
			ProtoWriter.EndSubItem(devicesToken, dest);
		}
		double lastSystemTime = obj.lastSystemTime;
		// This comparison treats -0.0 as equal to 0.0, so a negative zero is omitted and reads
		// back as whatever the target already holds; NaN compares unequal and is written.
		if (lastSystemTime != 0.0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Fixed64, dest);
			ProtoWriter.WriteDouble(lastSystemTime, dest);
		}
		// WriteInt32 on the Variant wire type encodes a negative value as a ten-byte varint, so a
		// count of -1 costs ten bytes plus its header.
		int timeInfractionCount = obj.timeInfractionCount;
		if (timeInfractionCount != 0)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
			ProtoWriter.WriteInt32(timeInfractionCount, dest);
		}
		double timeInfractionAmount = obj.timeInfractionAmount;
		if (timeInfractionAmount != 0.0)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.Fixed64, dest);
			ProtoWriter.WriteDouble(timeInfractionAmount, dest);
		}
		bool recordAnalytics = obj.recordAnalytics;
		if (recordAnalytics)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(recordAnalytics, dest);
		}
		bool recordMetrics = obj.recordMetrics;
		if (recordMetrics)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(recordMetrics, dest);
		}
		bool wasLastSaveOnline = obj.wasLastSaveOnline;
		if (wasLastSaveOnline)
		{
			ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(wasLastSaveOnline, dest);
		}
		List<string> starTracking = obj.starTracking;
		if (starTracking != null)
		{
			// Each element gets its own field 14 header rather than a packed block, and a null
			// list and an empty list both write nothing, so a reader cannot tell them apart.
			foreach (string item in starTracking)
			{
				ProtoWriter.WriteFieldHeader(14, WireType.String, dest);
				ProtoWriter.WriteString(item, dest);
			}
		}
		string socialId = obj.socialId;
		if (socialId != null)
		{
			ProtoWriter.WriteFieldHeader(17, WireType.String, dest);
			ProtoWriter.WriteString(socialId, dest);
		}
		Dictionary<string, SocialAccount> socialAccounts = obj.socialAccounts;
		if (socialAccounts != null)
		{
			// Each dictionary entry becomes its own field 19 sub-message written by the
			// KeyValuePair overload, in the dictionary's enumeration order.
			foreach (KeyValuePair<string, SocialAccount> account in socialAccounts)
			{
				ProtoWriter.WriteFieldHeader(19, WireType.String, dest);
				SubItemToken accountToken = ProtoWriter.StartSubItem(null, dest);
				Write(account, dest);
				ProtoWriter.EndSubItem(accountToken, dest);
			}
		}
		string saveAlias = obj.saveAlias;
		if (saveAlias != null)
		{
			ProtoWriter.WriteFieldHeader(20, WireType.String, dest);
			ProtoWriter.WriteString(saveAlias, dest);
		}
	}

	/// <summary>
	/// Merges into obj when one is passed: nested objects are handed to their Read overload so they
	/// are filled in place, strings replace a member only when non-null, and collections are
	/// appended to. Every branch creates the instance before touching it, because the first field
	/// to arrive can be any of them.
	/// </summary>
	private static GlobalState Read(GlobalState obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				PlayerDataObj playerData = obj.playerData;
				// StartSubItem limits the nested Read to the sub-item's length prefix, so its
				// header loop ends at the sub-item boundary and not at the end of the outer
				// message.
				SubItemToken token = ProtoReader.StartSubItem(source);
				PlayerDataObj readPlayerData = Read(playerData, source);
				ProtoReader.EndSubItem(token, source);
				// A null result leaves the current member in place rather than clearing it.
				if (readPlayerData != null)
				{
					obj.playerData = readPlayerData;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				GameState gameData = obj.gameData;
				SubItemToken token = ProtoReader.StartSubItem(source);
				GameState readGameData = Read(gameData, source);
				ProtoReader.EndSubItem(token, source);
				if (readGameData != null)
				{
					obj.gameData = readGameData;
				}
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				string value = source.ReadString();
				if (value != null)
				{
					obj.gcAlias = value;
				}
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				string value = source.ReadString();
				if (value != null)
				{
					obj.gcId = value;
				}
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				string value = source.ReadString();
				if (value != null)
				{
					obj.bvId = value;
				}
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				string value = source.ReadString();
				if (value != null)
				{
					obj.dataVersion = value;
				}
				break;
			}
			case 7:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				DeviceList devices = obj.devices;
				SubItemToken token = ProtoReader.StartSubItem(source);
				DeviceList readDevices = Read(devices, source);
				ProtoReader.EndSubItem(token, source);
				if (readDevices != null)
				{
					obj.devices = readDevices;
				}
				break;
			}
			case 8:
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// Scalars overwrite without a check, so if a field number appears twice in the
				// stream the last value wins.
				obj.lastSystemTime = source.ReadDouble();
				break;
			case 9:
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.timeInfractionCount = source.ReadInt32();
				break;
			case 10:
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.timeInfractionAmount = source.ReadDouble();
				break;
			case 11:
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.recordAnalytics = source.ReadBoolean();
				break;
			case 12:
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.recordMetrics = source.ReadBoolean();
				break;
			case 13:
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				obj.wasLastSaveOnline = source.ReadBoolean();
				break;
			case 14:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// Elements are appended to an existing list rather than replacing it. With an
				// existing ["a"] and a stream holding "b" then "c" under field 14, the list
				// becomes ["a", "b", "c"] as the same instance and no assignment happens.
				List<string> starTracking = obj.starTracking;
				List<string> original = starTracking;
				if (starTracking == null)
				{
					starTracking = new List<string>();
				}
				// FieldNumber is the number of the header just read. TryReadFieldHeader consumes
				// the next header only when it carries that same number, so adjacent elements are
				// drained here; a later, non-adjacent field 14 re-enters this case and appends
				// again.
				int listFieldNumber = source.FieldNumber;
				do
				{
					starTracking.Add(source.ReadString());
				}
				while (source.TryReadFieldHeader(listFieldNumber));
				// The member is assigned only when a new list had to be created because it was
				// null.
				List<string> replacement = ((original == starTracking) ? null : starTracking);
				if (replacement != null)
				{
					obj.starTracking = replacement;
				}
				break;
			}
			case 17:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				string value = source.ReadString();
				if (value != null)
				{
					obj.socialId = value;
				}
				break;
			}
			case 19:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				Dictionary<string, SocialAccount> socialAccounts = obj.socialAccounts;
				Dictionary<string, SocialAccount> original = socialAccounts;
				if (socialAccounts == null)
				{
					socialAccounts = new Dictionary<string, SocialAccount>();
				}
				int mapFieldNumber = source.FieldNumber;
				// Adding through ICollection goes to Dictionary.Add, which throws
				// ArgumentException on a duplicate key, so a key repeated in the stream or already
				// present in an existing dictionary stops the read.
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Each entry is read starting from a default pair and becomes a separate Add;
					// the entry's length prefix bounds the pair overload's fields.
					KeyValuePair<string, SocialAccount> readPair = Read(default(KeyValuePair<string, SocialAccount>), source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<string, SocialAccount>>)socialAccounts).Add(readPair);
				}
				while (source.TryReadFieldHeader(mapFieldNumber));
				Dictionary<string, SocialAccount> replacement = ((original == socialAccounts) ? null : socialAccounts);
				if (replacement != null)
				{
					obj.socialAccounts = replacement;
				}
				break;
			}
			case 20:
			{
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				string value = source.ReadString();
				if (value != null)
				{
					obj.saveAlias = value;
				}
				break;
			}
			// Unrecognised numbers, including 15, 16 and 18, are skipped, but the instance is
			// still created so that a message holding only unknown fields yields a non-null
			// result.
			default:
				if (obj == null)
				{
					GlobalState created = new GlobalState();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				source.SkipField();
				break;
			}
		}
		// An empty message leaves obj null after the loop, so a default GlobalState is created and
		// returned.
		if (obj == null)
		{
			GlobalState created = new GlobalState();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// The list goes out as repeated field 1 strings, one header per element; a null or empty list
	/// writes nothing.
	/// </summary>
	private static void Write(DeviceList obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(DeviceList))
		{
			ThrowUnexpectedSubtype(typeof(DeviceList), obj.GetType());
		}
		List<string> deviceList = obj.deviceList;
		if (deviceList != null)
		{
			foreach (string item in deviceList)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				ProtoWriter.WriteString(item, dest);
			}
		}
	}

	/// <summary>
	/// Follows the same merge rule as the list in the GlobalState Read: append to an existing list,
	/// assign only a newly created one.
	/// </summary>
	private static DeviceList Read(DeviceList obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					DeviceList created = new DeviceList();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				List<string> devices = obj.deviceList;
				List<string> original = devices;
				if (devices == null)
				{
					devices = new List<string>();
				}
				// Consecutive field 1 headers are drained in this pass; any other field number
				// falls back to the outer loop.
				int listFieldNumber = source.FieldNumber;
				do
				{
					devices.Add(source.ReadString());
				}
				while (source.TryReadFieldHeader(listFieldNumber));
				List<string> replacement = ((original == devices) ? null : devices);
				if (replacement != null)
				{
					obj.deviceList = replacement;
				}
				break;
			}
			default:
				if (obj == null)
				{
					DeviceList created = new DeviceList();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				source.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			DeviceList created = new DeviceList();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// The position is a nested message and zoom is a four-byte float, and each is written only
	/// when it is non-null or non-zero.
	/// </summary>
	private static void Write(GameCamera obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(GameCamera))
		{
			ThrowUnexpectedSubtype(typeof(GameCamera), obj.GetType());
		}
		BVVector2 position = obj.position;
		if (position != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(position, dest);
			Write(position, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		float zoom = obj.zoom;
		if (zoom != 0f)
		{
			// Fixed32 matches WriteSingle's four-byte encoding; a zoom of 0 is omitted and reads
			// back as the target's existing value.
			ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
			ProtoWriter.WriteSingle(zoom, dest);
		}
	}

	/// <summary>
	/// Reading merges into obj, and a nested position already on obj is filled in place through the
	/// BVVector2 overload.
	/// </summary>
	private static GameCamera Read(GameCamera obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					GameCamera created = new GameCamera();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				BVVector2 position = obj.position;
				SubItemToken token = ProtoReader.StartSubItem(source);
				BVVector2 readPosition = Read(position, source);
				ProtoReader.EndSubItem(token, source);
				if (readPosition != null)
				{
					obj.position = readPosition;
				}
				break;
			}
			case 2:
				if (obj == null)
				{
					GameCamera created = new GameCamera();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				// The value is replaced without a check, so if field 2 repeats, the last value
				// wins.
				obj.zoom = source.ReadSingle();
				break;
			// Unknown fields are skipped after creating the instance, so the result is never null.
			default:
				if (obj == null)
				{
					GameCamera created = new GameCamera();
					ProtoReader.NoteObject(created, source);
					obj = created;
				}
				source.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			GameCamera created = new GameCamera();
			ProtoReader.NoteObject(created, source);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// Scalars with value 0, false or null are omitted. Each of the three lists writes one
	/// sub-message per element. The two CachedSocialBuddy lists share an element type but use
	/// different field numbers, 12 and 13, so a reader can route each element to the right list.
	/// </summary>
	private static void Write(PlayerDataObj obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(PlayerDataObj))
		{
			ThrowUnexpectedSubtype(typeof(PlayerDataObj), obj.GetType());
		}
		int gems = obj.gems;
		if (gems != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(gems, dest);
		}
		int stars = obj.stars;
		if (stars != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(stars, dest);
		}
		int experience = obj.experience;
		if (experience != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(experience, dest);
		}
		InventoryList inventory = obj.inventory;
		if (inventory != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			SubItemToken inventoryToken = ProtoWriter.StartSubItem(inventory, dest);
			Write(inventory, dest);
			ProtoWriter.EndSubItem(inventoryToken, dest);
		}
		BugCollectionList bugCollectionList = obj.bugCollectionList;
		if (bugCollectionList != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			SubItemToken bugCollectionToken = ProtoWriter.StartSubItem(bugCollectionList, dest);
			Write(bugCollectionList, dest);
			ProtoWriter.EndSubItem(bugCollectionToken, dest);
		}
		int starGifts = obj.starGifts;
		if (starGifts != 0)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
			ProtoWriter.WriteInt32(starGifts, dest);
		}
		bool tutorialCompleted = obj.tutorialCompleted;
		if (tutorialCompleted)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(tutorialCompleted, dest);
		}
		// Negative flag values go out as ten-byte varints, the same as any negative Int32 on the
		// Variant wire type.
		int playerFlags = obj.playerFlags;
		if (playerFlags != 0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
			ProtoWriter.WriteInt32(playerFlags, dest);
		}
		string newsVersionSeen = obj.newsVersionSeen;
		if (newsVersionSeen != null)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.String, dest);
			ProtoWriter.WriteString(newsVersionSeen, dest);
		}
		int numTTOpenOrResume = obj.numTTOpenOrResume;
		if (numTTOpenOrResume != 0)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
			ProtoWriter.WriteInt32(numTTOpenOrResume, dest);
		}
		List<GCBuddy> gcBuddyList = obj.gcBuddyList;
		if (gcBuddyList != null)
		{
			// One field 11 header is written per buddy, so order on the wire follows list order.
			foreach (GCBuddy buddy in gcBuddyList)
			{
				ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
				SubItemToken buddyToken = ProtoWriter.StartSubItem(buddy, dest);
				Write(buddy, dest);
				ProtoWriter.EndSubItem(buddyToken, dest);
			}
		}
		List<CachedSocialBuddy> cachedFacebookBuddyList = obj.cachedFacebookBuddyList;
		if (cachedFacebookBuddyList != null)
		{
			foreach (CachedSocialBuddy facebookBuddy in cachedFacebookBuddyList)
			{
				ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
				SubItemToken facebookBuddyToken = ProtoWriter.StartSubItem(facebookBuddy, dest);
				Write(facebookBuddy, dest);
				ProtoWriter.EndSubItem(facebookBuddyToken, dest);
			}
		}
		List<CachedSocialBuddy> cachedGameCenterBuddyList = obj.cachedGameCenterBuddyList;
		if (cachedGameCenterBuddyList != null)
		{
			// Field 13 keeps these entries apart from the field 12 list, even though both are
			// written by the same CachedSocialBuddy overload.
			foreach (CachedSocialBuddy gameCenterBuddy in cachedGameCenterBuddyList)
			{
				ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
				SubItemToken gameCenterBuddyToken = ProtoWriter.StartSubItem(gameCenterBuddy, dest);
				Write(gameCenterBuddy, dest);
				ProtoWriter.EndSubItem(gameCenterBuddyToken, dest);
			}
		}
	}
}
