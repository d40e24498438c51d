/*
 * Converts player and game save objects to and from the protobuf wire format through
 * protobuf-net's ProtoReader and ProtoWriter. Each reader loops over field headers and creates its
 * target object on the first field it meets. It then dispatches on the field number, skips numbers
 * it does not know, and returns an empty object when the message has no fields. Nested messages
 * are wrapped in StartSubItem/EndSubItem token pairs. Repeated fields arrive as a run of headers
 * with the same number and are appended to any list already present. Writers reject subclasses and
 * emit only fields that are non-null or non-zero.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class BVSerializer : TypeModel
{
  /// <summary>
  /// Merges the fields of one message into the given player, or into a new one when it is null, and
  /// returns that object. Because scalar cases assign directly, a field number that appears twice
  /// keeps the last value read.
  /// </summary>
  private static BVModels.PlayerDataObj Read(BVModels.PlayerDataObj player, ProtoReader reader) {
    int field;
    SubItemToken token;
    int fieldNumber;
    // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
    // loop.
    while ((field = reader.ReadFieldHeader()) > 0) {
      // Creation waits until a field is actually read, and NoteObject registers the new instance
      // with the reader before any nested reads happen.
      if (player == null) {
        BVModels.PlayerDataObj created = new BVModels.PlayerDataObj();
        ProtoReader.NoteObject(created, reader);
        player = created;
      }
      switch (field) {
        case 1:
          player.gems = reader.ReadInt32();
          break;
        case 2:
          player.stars = reader.ReadInt32();
          break;
        case 3:
          player.experience = reader.ReadInt32();
          break;
        case 4: {
          // The current inventory is passed in, so the nested fields update it in place instead of
          // replacing it.
          BVModels.InventoryList existing = player.inventory;
          // The token returned here must go to the matching EndSubItem, which closes the
          // length-delimited sub-message and resumes the outer one.
          token = ProtoReader.StartSubItem(reader);
          BVModels.InventoryList inventory = Read(existing, reader);
          ProtoReader.EndSubItem(token, reader);
          // When an inventory already existed, the shown InventoryList reader returns that same
          // object, so the assignment only changes anything when it was null.
          if (inventory != null) {
            player.inventory = inventory;
          }
          break;
        }
        case 5: {
          BVModels.BugCollectionList existing = player.bugCollectionList;
          token = ProtoReader.StartSubItem(reader);
          BVModels.BugCollectionList bugCollection = Read(existing, reader);
          ProtoReader.EndSubItem(token, reader);
          if (bugCollection != null) {
            player.bugCollectionList = bugCollection;
          }
          break;
        }
        case 6:
          player.starGifts = reader.ReadInt32();
          break;
        case 7:
          player.tutorialCompleted = reader.ReadBoolean();
          break;
        case 8:
          player.playerFlags = reader.ReadInt32();
          break;
        case 9: {
          // A null string leaves any earlier value in place instead of clearing it.
          string newsVersion = reader.ReadString();
          if (newsVersion != null) {
            player.newsVersionSeen = newsVersion;
          }
          break;
        }
        case 10:
          player.numTTOpenOrResume = reader.ReadInt32();
          break;
        case 11: {
          // The existing list is appended to, not cleared. For example, a list that already holds
          // 2 buddies and then reads 3 consecutive field-11 entries ends with 5.
          List<BVModels.GCBuddy> existing = player.gcBuddyList;
          List<BVModels.GCBuddy> list = existing ?? new List<BVModels.GCBuddy>();
          fieldNumber = reader.FieldNumber;
          // Each pass reads one entry. TryReadFieldHeader consumes the next header only if it is
          // also field 11, so a run of entries is read in one visit to this case. A later,
          // separate run comes back here and appends to the same list.
          do {
            token = ProtoReader.StartSubItem(reader);
            // The default value is passed, so each entry is read on its own and not merged into an
            // earlier one.
            BVModels.GCBuddy buddy = Read(default(BVModels.GCBuddy), reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(buddy);
          } while (reader.TryReadFieldHeader(fieldNumber));
          // The property is assigned only when a fresh list was created because none existed.
          if (!ReferenceEquals(existing, list)) {
            player.gcBuddyList = list;
          }
          break;
        }
        case 12: {
          // Uses the same append-or-create pattern for field 12. Field 13 below uses the same
          // element type but stores into a different list.
          List<BVModels.CachedSocialBuddy> existing = player.cachedFacebookBuddyList;
          List<BVModels.CachedSocialBuddy> list = existing ?? new List<BVModels.CachedSocialBuddy>();
          fieldNumber = reader.FieldNumber;
          do {
            token = ProtoReader.StartSubItem(reader);
            BVModels.CachedSocialBuddy buddy = Read(default(BVModels.CachedSocialBuddy), reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(buddy);
          } while (reader.TryReadFieldHeader(fieldNumber));
          if (!ReferenceEquals(existing, list)) {
            player.cachedFacebookBuddyList = list;
          }
          break;
        }
        case 13: {
          List<BVModels.CachedSocialBuddy> existing = player.cachedGameCenterBuddyList;
          List<BVModels.CachedSocialBuddy> list = existing ?? new List<BVModels.CachedSocialBuddy>();
          fieldNumber = reader.FieldNumber;
          do {
            token = ProtoReader.StartSubItem(reader);
            BVModels.CachedSocialBuddy buddy = Read(default(BVModels.CachedSocialBuddy), reader);
            ProtoReader.EndSubItem(token, reader);
            list.Add(buddy);
          } while (reader.TryReadFieldHeader(fieldNumber));
          if (!ReferenceEquals(existing, list)) {
            player.cachedGameCenterBuddyList = list;
          }
          break;
        }
        default:
          // Unknown field numbers are skipped rather than rejected, so data that carries extra
          // fields still loads.
          reader.SkipField();
          break;
      }
    }
    // A message with no fields at all, such as a zero-length sub-item, still yields a fresh object
    // rather than null.
    if (player == null) {
      BVModels.PlayerDataObj created = new BVModels.PlayerDataObj();
      ProtoReader.NoteObject(created, reader);
      player = created;
    }
    return player;
  }

  /// <summary>
  /// Requires the exact runtime type. A subclass triggers ThrowUnexpectedSubtype, because only this
  /// type's fields would be written.
  /// </summary>
  private static void Write(BVModels.InventoryItemObj item, ProtoWriter writer) {
    if (item.GetType() != typeof(BVModels.InventoryItemObj)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(BVModels.InventoryItemObj), item.GetType());
    }
    // A zero value is omitted, so on reading the field is absent and the object keeps whatever its
    // constructor set.
    int guid = item.guid;
    if (guid != 0) {
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(guid, writer);
    }
    string defId = item.defID;
    if (defId != null) {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      ProtoWriter.WriteString(defId, writer);
    }
    int ownedNumber = item.ownedNumber;
    if (ownedNumber != 0) {
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
      ProtoWriter.WriteInt32(ownedNumber, writer);
    }
    string bunnyName = item.bunnyName;
    if (bunnyName != null) {
      ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
      ProtoWriter.WriteString(bunnyName, writer);
    }
    float bunnyEnergy = item.bunnyEnergy;
    // The comparison is exact, so -0f also counts as zero and is omitted, while NaN is not equal
    // to 0f and is written.
    if (bunnyEnergy != 0f) {
      // Fixed32 carries the 4-byte float that the reader decodes with ReadSingle for field 5.
      ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(bunnyEnergy, writer);
    }
    int bunnyExperience = item.bunnyExperience;
    if (bunnyExperience != 0) {
      ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
      ProtoWriter.WriteInt32(bunnyExperience, writer);
    }
  }

  /// <summary>
  /// Decodes the same field numbers 1 to 6 that the item writer emits, using the same lazy-create
  /// and skip-unknown pattern as the player reader.
  /// </summary>
  private static BVModels.InventoryItemObj Read(BVModels.InventoryItemObj item, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (item == null) {
        BVModels.InventoryItemObj created = new BVModels.InventoryItemObj();
        ProtoReader.NoteObject(created, reader);
        item = created;
      }
      switch (field) {
        case 1:
          item.guid = reader.ReadInt32();
          break;
        case 2: {
          string defId = reader.ReadString();
          // A null string leaves the existing value in place.
          if (defId != null) {
            item.defID = defId;
          }
          break;
        }
        case 3:
          item.ownedNumber = reader.ReadInt32();
          break;
        case 4: {
          string bunnyName = reader.ReadString();
          if (bunnyName != null) {
            item.bunnyName = bunnyName;
          }
          break;
        }
        case 5:
          item.bunnyEnergy = reader.ReadSingle();
          break;
        case 6:
          item.bunnyExperience = reader.ReadInt32();
          break;
        default:
          reader.SkipField();
          break;
      }
    }
    if (item == null) {
      BVModels.InventoryItemObj created = new BVModels.InventoryItemObj();
      ProtoReader.NoteObject(created, reader);
      item = created;
    }
    return item;
  }

  /// <summary>
  /// Each item is emitted as its own field-1 length-delimited entry, not as a packed block. A null
  /// list and an empty list both produce no output.
  /// </summary>
  private static void Write(BVModels.InventoryList inventory, ProtoWriter writer) {
    if (inventory.GetType() != typeof(BVModels.InventoryList)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(BVModels.InventoryList), inventory.GetType());
    }
    List<BVModels.InventoryItemObj> items = inventory.serializableItems;
    if (items != null) {
      foreach (BVModels.InventoryItemObj item in items) {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        // Opening the sub-item with the item lets the writer frame the nested message, and
        // EndSubItem then closes that length-delimited region.
        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
        Write(item, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
  }

  /// <summary>
  /// Reads field 1 entries into serializableItems, appending to an existing list or creating one
  /// when it is null.
  /// </summary>
  private static BVModels.InventoryList Read(BVModels.InventoryList inventory, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (inventory == null) {
        BVModels.InventoryList created = new BVModels.InventoryList();
        ProtoReader.NoteObject(created, reader);
        inventory = created;
      }
      // Field 1 is the only number this type understands. The continue skips the SkipField call
      // that every other number falls through to.
      if (field == 1) {
        List<BVModels.InventoryItemObj> existing = inventory.serializableItems;
        List<BVModels.InventoryItemObj> list = existing ?? new List<BVModels.InventoryItemObj>();
        int fieldNumber = reader.FieldNumber;
        do {
          SubItemToken token = ProtoReader.StartSubItem(reader);
          // Each item is read with no existing instance, so the shown item reader builds a new
          // object for every entry.
          BVModels.InventoryItemObj item = Read(default(BVModels.InventoryItemObj), reader);
          ProtoReader.EndSubItem(token, reader);
          list.Add(item);
        } while (reader.TryReadFieldHeader(fieldNumber));
        if (!ReferenceEquals(existing, list)) {
          inventory.serializableItems = list;
        }
        continue;
      }
      reader.SkipField();
    }
    if (inventory == null) {
      BVModels.InventoryList created = new BVModels.InventoryList();
      ProtoReader.NoteObject(created, reader);
      inventory = created;
    }
    return inventory;
  }

  /// <summary>
  /// Writes fields 1 to 18 in ascending order. Nested objects are written only when non-null and
  /// integers only when non-zero, so a state with every member null or zero encodes as an empty
  /// message.
  /// </summary>
  private static void Write(BVModels.GameState state, ProtoWriter writer) {
    if (state.GetType() != typeof(BVModels.GameState)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(BVModels.GameState), state.GetType());
    }
    int guid = state.guid;
    if (guid != 0) {
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(guid, writer);
    }
    // A single token variable is reused, because each sub-item is closed before the next one is
    // opened.
    SubItemToken token;
    BVModels.GuidControl guidControl = state.guidControl;
    if (guidControl != null) {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      token = ProtoWriter.StartSubItem(guidControl, writer);
      Write(guidControl, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    // Every nested member below follows the same pattern: a length-delimited header, then
    // StartSubItem, the type-specific Write, and EndSubItem.
    BVModels.ZoneGridStateList zoneList = state.zoneList;
    if (zoneList != null) {
      ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
      token = ProtoWriter.StartSubItem(zoneList, writer);
      Write(zoneList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.BunnyStateList bunnyList = state.bunnyList;
    if (bunnyList != null) {
      ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
      token = ProtoWriter.StartSubItem(bunnyList, writer);
      Write(bunnyList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.BunnyInteractingList bunnyInteractingList = state.bunnyInteractingList;
    if (bunnyInteractingList != null) {
      ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
      token = ProtoWriter.StartSubItem(bunnyInteractingList, writer);
      Write(bunnyInteractingList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.FurnitureStateList furnitureList = state.furnitureList;
    if (furnitureList != null) {
      ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
      token = ProtoWriter.StartSubItem(furnitureList, writer);
      Write(furnitureList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.DanceFloorStateList danceFloorList = state.danceFloorList;
    if (danceFloorList != null) {
      ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
      token = ProtoWriter.StartSubItem(danceFloorList, writer);
      Write(danceFloorList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.PlantPatchStateList plantPatchList = state.plantPatchList;
    if (plantPatchList != null) {
      ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
      token = ProtoWriter.StartSubItem(plantPatchList, writer);
      Write(plantPatchList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.BugStateList bugList = state.bugList;
    if (bugList != null) {
      ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
      token = ProtoWriter.StartSubItem(bugList, writer);
      Write(bugList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.GemStateList gemList = state.gemList;
    if (gemList != null) {
      ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
      token = ProtoWriter.StartSubItem(gemList, writer);
      Write(gemList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.QuestStateList questList = state.questList;
    if (questList != null) {
      ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
      token = ProtoWriter.StartSubItem(questList, writer);
      Write(questList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.GameCamera gameCamera = state.gameCamera;
    if (gameCamera != null) {
      ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
      token = ProtoWriter.StartSubItem(gameCamera, writer);
      Write(gameCamera, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.EggStateList eggList = state.eggList;
    if (eggList != null) {
      ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
      token = ProtoWriter.StartSubItem(eggList, writer);
      Write(eggList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.SeqPopUpStateList seqPopUpList = state.seqPopUpList;
    if (seqPopUpList != null) {
      ProtoWriter.WriteFieldHeader(14, WireType.String, writer);
      token = ProtoWriter.StartSubItem(seqPopUpList, writer);
      Write(seqPopUpList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.AudioState audioState = state.audioState;
    if (audioState != null) {
      ProtoWriter.WriteFieldHeader(15, WireType.String, writer);
      token = ProtoWriter.StartSubItem(audioState, writer);
      Write(audioState, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    BVModels.ZoneGridTaggedList zoneTaggedList = state.zoneTaggedList;
    if (zoneTaggedList != null) {
      ProtoWriter.WriteFieldHeader(16, WireType.String, writer);
      token = ProtoWriter.StartSubItem(zoneTaggedList, writer);
      Write(zoneTaggedList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    // A time of day of 0 is not written, so it reads back as the constructor's value rather than
    // an explicit 0.
    int timeOfDay = state.timeOfDay;
    if (timeOfDay != 0) {
      ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
      ProtoWriter.WriteInt32(timeOfDay, writer);
    }
    BVModels.CountStateList countStateList = state.countStateList;
    if (countStateList != null) {
      ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
      token = ProtoWriter.StartSubItem(countStateList, writer);
      Write(countStateList, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
  }
}
