public sealed partial class BVSerializer:ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads a GCBuddy message from the reader's current position. It fills the buddy passed in or,
    /// when that is null, a new one, and it returns a non-null instance on every path. Fields 1, 2
    /// and 3 map to playerId, alias and network.
    /// </summary>
    private static BVModels.GCBuddy Read(BVModels.GCBuddy buddy, ProtoBuf.ProtoReader reader)
    {
        {
            int field;
            // ReadFieldHeader yields the next field number and returns 0 at the end of the current
            // message or sub-item, which ends the loop. Fields may arrive in any order. A repeated
            // number overwrites the earlier value, so the last one wins.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        // The instance is created on the first field rather than before the loop,
                        // so a buddy passed in by the caller is filled in place. NoteObject
                        // registers a newly built buddy with the reader right after construction,
                        // before any field is stored into it.
                        if (buddy == null)
                        {
                            BVModels.GCBuddy created = new BVModels.GCBuddy();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            buddy = created;
                        }
                        string value = reader.ReadString();
                        // A null string leaves the current playerId unchanged, so reading into an
                        // existing buddy keeps its old value instead of clearing it.
                        if (value != null)
                            buddy.playerId = value;
                        continue;
                    }
                    case 2:
                    {
                        if (buddy == null)
                        {
                            BVModels.GCBuddy created = new BVModels.GCBuddy();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            buddy = created;
                        }
                        string value = reader.ReadString();
                        // This is the same null guard as field 1: alias is replaced only by a
                        // non-null string.
                        if (value != null)
                            buddy.alias = value;
                        continue;
                    }
                    case 3:
                    {
                        if (buddy == null)
                        {
                            BVModels.GCBuddy created = new BVModels.GCBuddy();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            buddy = created;
                        }
                        string value = reader.ReadString();
                        // network follows the same rule, so it changes only when a non-null string
                        // is read.
                        if (value != null)
                            buddy.network = value;
                        continue;
                    }
                    default:
                    {
                        // Unknown field numbers still force creation of the instance. SkipField
                        // then consumes that field's payload according to its wire type, so the
                        // loop lands on the next header instead of reading payload bytes as a
                        // header.
                        if (buddy == null)
                        {
                            BVModels.GCBuddy created = new BVModels.GCBuddy();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            buddy = created;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // This is reached when the message was empty, for example a zero-length sub-item, and
            // no buddy was passed in. An empty GCBuddy is still created and noted, so callers do
            // not get null.
            if (buddy == null)
            {
                BVModels.GCBuddy created = new BVModels.GCBuddy();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                buddy = created;
            }
            return buddy;
        }
    }
    /// <summary>
    /// Writes one dictionary entry as a two-field message: the int key as field 1 and the
    /// ZoneGridState value as a nested message in field 2.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            // The key is written unconditionally, even when it is 0, so every entry carries its
            // key. For example, key 5 becomes the tag byte 0x08, which is (1 << 3) | 0 for a
            // varint, followed by 0x05.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.ZoneGridState value = pair.Value;
            // A null value writes nothing more, so the entry holds only its key. The matching Read
            // then keeps whatever value the pair it was given already had.
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            // StartSubItem and EndSubItem bracket the nested message so it gets a length prefix
            // under the field-2 tag 0x12, which is (2 << 3) | 2. The token from StartSubItem must
            // be handed back to EndSubItem after the value's own Write overload has run.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads one entry back, starting from the key and value of the pair passed in, so fields
    /// missing from the stream keep those values. KeyValuePair cannot be changed in place, so a new
    /// pair is built at the end and returned.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.ZoneGridState value = pair.Value;
        {
            int field;
            // The loop ends when ReadFieldHeader returns 0 at the end of the entry. Key and value
            // may come in either order, and a repeated field overwrites the earlier one.
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        // The nested value is read inside its own sub-item, so the inner reading
                        // stops at the length recorded by the writer. The current value is passed
                        // to the ZoneGridState Read overload, which returns the object to keep.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        BVModels.ZoneGridState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // A null result leaves the previous value in place instead of erasing it.
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        // Unknown fields in the entry are skipped, so only field numbers 1 and 2
                        // affect the pair.
                        reader.SkipField();
                        break;
                    }
                }
            // For example, given pair (0, null) and a stream holding only field 1 with value 3,
            // the result is (3, null).
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Uses the same entry layout as the ZoneGridState writer, here for ZoneGridTag values: the key
    /// in field 1 and the nested value in field 2.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridTag> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            // Negative keys are still written, but as int32 varints they are long. Key -1 encodes
            // as 0x08 followed by ten bytes, while keys 0 to 127 need one byte after the tag.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.ZoneGridTag value = pair.Value;
            // With a null tag the entry ends right after the key.
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            // The ZoneGridTag Write overload runs between StartSubItem and EndSubItem, so its
            // fields land inside the length-delimited field 2.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Rebuilds an entry from its two fields, using the incoming pair as the default for any field
    /// the stream lacks.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridTag> Read(System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridTag> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.ZoneGridTag value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        // Field 1 replaces the key outright; no null check is needed because an
                        // int cannot be null.
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The current tag is handed to the ZoneGridTag Read overload inside the
                        // sub-item. EndSubItem has to follow it so the outer reading resumes after
                        // the nested bytes.
                        BVModels.ZoneGridTag result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // Only a non-null result replaces the tag.
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            // A fresh pair is needed because KeyValuePair's Key and Value have no setters.
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.ZoneGridTag>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Serializes a dictionary entry whose value is a GemState, using the two-field entry layout.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.GemState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            // The tag and value for field 1 are written back to back. For example, key 300 encodes
            // as 0x08 0xAC 0x02: the low seven bits come first with the continuation bit set, then
            // the remaining 2.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.GemState value = pair.Value;
            // No field 2 is written for a null GemState.
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            // Field 2 uses the length-delimited wire type because a nested message has no fixed
            // size.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a GemState entry; the key starts as pair.Key and the value as pair.Value.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.GemState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.GemState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.GemState value = pair.Value;
        {
            int field;
            // Each pass handles one field. The break only leaves the switch, so the while loop
            // moves on to the next header.
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The GemState Read overload receives the existing value, and its result
                        // is kept unless it is null.
                        BVModels.GemState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        // Skipping keeps the reader aligned when the entry carries extra field
                        // numbers.
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.GemState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a BunnyState entry: the key first, then the value if it is not null.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.BunnyState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.BunnyState value = pair.Value;
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            // The length prefix for field 2 is settled by EndSubItem, after the BunnyState's own
            // fields have been written.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a BunnyState entry. An empty entry returns a pair with the same key and value as the
    /// one passed in.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.BunnyState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.BunnyState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.BunnyState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        // If field 1 appears twice, the later key wins.
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The nested BunnyState is read with the value the pair already held
                        // passed in.
                        BVModels.BunnyState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.BunnyState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Entry writer for FurnitureState values, in the shared key-then-value layout.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.FurnitureState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            // Key 0 is still sent, as 0x08 0x00. The key is never left out, unlike zero ints in
            // the QuestState writer below.
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.FurnitureState value = pair.Value;
            // A null FurnitureState stops here, leaving a one-field entry.
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Entry reader for FurnitureState values. It returns a new pair combining the key and value
    /// that were read or carried over from the input pair.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.FurnitureState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.FurnitureState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.FurnitureState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The FurnitureState overload reads only up to the end of the sub-item
                        // opened just before it.
                        BVModels.FurnitureState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // A null result means the previous FurnitureState stays.
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.FurnitureState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a DanceFloorState entry in the shared two-field layout.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.DanceFloorState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.DanceFloorState value = pair.Value;
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            // The token ties EndSubItem to this particular StartSubItem, so the two calls must
            // pair up in nested order.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a DanceFloorState entry.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.DanceFloorState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.DanceFloorState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.DanceFloorState value = pair.Value;
        {
            int field;
            // A missing field 1 leaves the key as pair.Key. For example, pair (4, x) plus a stream
            // holding only field 2 gives key 4 with the non-null result of the nested read.
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        BVModels.DanceFloorState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        // SkipField uses the wire type from the header just read to know how many
                        // bytes to pass over.
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.DanceFloorState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a PlantPatchState entry.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.PlantPatchState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            // Keys up to 127 fit in one varint byte after the 0x08 tag; larger ones take more
            // bytes, for example 128 becomes 0x80 0x01.
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.PlantPatchState value = pair.Value;
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            // Field 2 is written only after the key, so in the output the key always comes before
            // the value.
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a PlantPatchState entry. The loop does not rely on the key arriving first.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.PlantPatchState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.PlantPatchState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.PlantPatchState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The existing PlantPatchState is passed in, and whatever non-null object
                        // the overload returns is stored.
                        BVModels.PlantPatchState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.PlantPatchState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a BugCollectableState entry.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.BugCollectableState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.BugCollectableState value = pair.Value;
            // A null value produces no field-2 tag at all, rather than an empty sub-item.
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a BugCollectableState entry, defaulting to the key and value of the pair passed in.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.BugCollectableState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.BugCollectableState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.BugCollectableState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // A null BugCollectableState result is ignored.
                        BVModels.BugCollectableState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.BugCollectableState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a BugState entry in the key-then-value layout.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.BugState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.BugState value = pair.Value;
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            // BugState's own Write overload supplies the nested fields.
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a BugState entry. If both fields are absent, the returned pair equals the one passed
    /// in.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.BugState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.BugState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.BugState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The value read inside the sub-item replaces the old BugState only when
                        // it is not null.
                        BVModels.BugState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.BugState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a QuestState entry; the value part is produced by the QuestState writer further down.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.QuestState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.QuestState value = pair.Value;
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            // This calls the QuestState Write below, so its exact-type check runs inside the
            // sub-item. A null quest never reaches it because of the early return above.
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a QuestState entry; field 2 goes through the QuestState Read below.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.QuestState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.QuestState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.QuestState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Read(QuestState) below returns a non-null object on every path. A
                        // present field 2 therefore always replaces the value, either with the
                        // instance passed in after it has been filled, or with a new one when the
                        // value was null.
                        BVModels.QuestState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.QuestState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes an EggState entry.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.EggState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.EggState value = pair.Value;
            // A null EggState leaves the entry with just its key.
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads an EggState entry, keeping pair.Key and pair.Value for any field the stream lacks.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.EggState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.EggState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.EggState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The EggState read is bracketed by its sub-item token, and a null result
                        // keeps the prior value.
                        BVModels.EggState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.EggState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a SeqPopUpState entry in the shared two-field layout.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.SeqPopUpState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.SeqPopUpState value = pair.Value;
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            // The SeqPopUpState Write overload fills the length-delimited field 2.
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a SeqPopUpState entry.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.SeqPopUpState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.SeqPopUpState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.SeqPopUpState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // A non-null SeqPopUpState result replaces the value carried in from the
                        // pair.
                        BVModels.SeqPopUpState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.SeqPopUpState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a CountState entry; the key is always emitted, the value only when not null.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<int, BVModels.CountState> pair, ProtoBuf.ProtoWriter writer)
    {
        {
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            BVModels.CountState value = pair.Value;
            if (value == null)
                return;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
            // CountState's Write overload runs inside the sub-item opened just above.
            Write(value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            return;
        }
    }
    /// <summary>
    /// Reads a CountState entry and returns a newly built pair.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<int, BVModels.CountState> Read(System.Collections.Generic.KeyValuePair<int, BVModels.CountState> pair, ProtoBuf.ProtoReader reader)
    {
        int key = pair.Key;
        BVModels.CountState value = pair.Value;
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:
                    {
                        key = reader.ReadInt32();
                        break;
                    }
                    case 2:
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // A null CountState result keeps the earlier value.
                        BVModels.CountState result = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (result != null)
                            value = result;
                        break;
                    }
                    default:
                    {
                        reader.SkipField();
                        break;
                    }
                }
            pair = new System.Collections.Generic.KeyValuePair<int, BVModels.CountState>(key, value);
            return pair;
        }
    }
    /// <summary>
    /// Writes a SocialAccount's three string fields as fields 1 to 3, leaving out any that are
    /// null. account must not be null, since GetType is called on it and would throw
    /// NullReferenceException.
    /// </summary>
    private static void Write(BVModels.SocialAccount account, ProtoBuf.ProtoWriter writer)
    {
        // The check compares exact runtime types, so an instance of a subclass of SocialAccount is
        // passed to ThrowUnexpectedSubtype, with both types, before any field is written.
        if (account.GetType() != typeof (BVModels.SocialAccount))
            ThrowUnexpectedSubtype(typeof (BVModels.SocialAccount), account.GetType());
        {
            string accountType = account.accountType;
            // Null strings are skipped entirely, so reading back leaves that member at whatever
            // the target instance already holds.
            if (accountType != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(accountType, writer);
            }
            string socialId = account.socialId;
            if (socialId != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(socialId, writer);
            }
            string userName = account.userName;
            if (userName != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(userName, writer);
            }
            return;
        }
    }
    /// <summary>
    /// Reads a SocialAccount. Like the GCBuddy reader, it fills the instance passed in or creates
    /// one on the first field, and it returns a non-null instance on every path.
    /// </summary>
    private static BVModels.SocialAccount Read(BVModels.SocialAccount account, ProtoBuf.ProtoReader reader)
    {
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (account == null)
                        {
                            BVModels.SocialAccount created = new BVModels.SocialAccount();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            account = created;
                        }
                        string value = reader.ReadString();
                        // accountType is set only from a non-null string; socialId and userName
                        // follow the same rule below.
                        if (value != null)
                            account.accountType = value;
                        continue;
                    }
                    case 2:
                    {
                        if (account == null)
                        {
                            BVModels.SocialAccount created = new BVModels.SocialAccount();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            account = created;
                        }
                        string value = reader.ReadString();
                        if (value != null)
                            account.socialId = value;
                        continue;
                    }
                    case 3:
                    {
                        if (account == null)
                        {
                            BVModels.SocialAccount created = new BVModels.SocialAccount();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            account = created;
                        }
                        string value = reader.ReadString();
                        if (value != null)
                            account.userName = value;
                        continue;
                    }
                    default:
                    {
                        // Unknown fields still create the instance before they are skipped.
                        if (account == null)
                        {
                            BVModels.SocialAccount created = new BVModels.SocialAccount();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            account = created;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // An empty message with no incoming account yields a new, empty SocialAccount that is
            // noted with the reader.
            if (account == null)
            {
                BVModels.SocialAccount created = new BVModels.SocialAccount();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                account = created;
            }
            return account;
        }
    }
    /// <summary>
    /// Writes a QuestState, leaving out each member that is at its default: 0 for guid and
    /// progress, false for the three flags, and null for defID.
    /// </summary>
    private static void Write(BVModels.QuestState quest, ProtoBuf.ProtoWriter writer)
    {
        // An exact type match is required; an instance of a subclass is handed to
        // ThrowUnexpectedSubtype first.
        if (quest.GetType() != typeof (BVModels.QuestState))
            ThrowUnexpectedSubtype(typeof (BVModels.QuestState), quest.GetType());
        {
            int guid = quest.guid;
            // Suppose guid is 7, progress is 0, isCompleted is true, the other flags are false and
            // defID is null. The output is just 0x08 0x07 0x20 0x01, because field 4 as a varint
            // has the tag (4 << 3) | 0 = 0x20.
            if (guid != 0)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(guid, writer);
            }
            string defID = quest.defID;
            if (defID != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(defID, writer);
            }
            int progress = quest.progress;
            // A negative progress is nonzero and so is written, taking ten bytes as an int32
            // varint.
            if (progress != 0)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(progress, writer);
            }
            bool isCompleted = quest.isCompleted;
            // Booleans are written only when true, as the single varint byte 0x01.
            if (isCompleted)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(isCompleted, writer);
            }
            bool completeWhenUnlocked = quest.completeWhenUnlocked;
            if (completeWhenUnlocked)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(completeWhenUnlocked, writer);
            }
            bool isCollected = quest.isCollected;
            if (isCollected)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(isCollected, writer);
            }
            return;
        }
    }
    /// <summary>
    /// Reads a QuestState into the instance passed in or a new one. Fields absent from the stream
    /// keep the instance's current values, which matters because Write drops zeros and false.
    /// </summary>
    private static BVModels.QuestState Read(BVModels.QuestState quest, ProtoBuf.ProtoReader reader)
    {
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (quest == null)
                        {
                            BVModels.QuestState created = new BVModels.QuestState();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            quest = created;
                        }
                        // Ints and bools are assigned whenever their field appears, unlike defID,
                        // which is guarded against null.
                        quest.guid = reader.ReadInt32();
                        continue;
                    }
                    case 2:
                    {
                        if (quest == null)
                        {
                            BVModels.QuestState created = new BVModels.QuestState();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            quest = created;
                        }
                        string value = reader.ReadString();
                        if (value != null)
                            quest.defID = value;
                        continue;
                    }
                    case 3:
                    {
                        if (quest == null)
                        {
                            BVModels.QuestState created = new BVModels.QuestState();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            quest = created;
                        }
                        quest.progress = reader.ReadInt32();
                        continue;
                    }
                    case 4:
                    {
                        if (quest == null)
                        {
                            BVModels.QuestState created = new BVModels.QuestState();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            quest = created;
                        }
                        // A field 4 carrying 0 sets isCompleted back to false, even though Write
                        // only emits it when true.
                        quest.isCompleted = reader.ReadBoolean();
                        continue;
                    }
                    case 5:
                    {
                        if (quest == null)
                        {
                            BVModels.QuestState created = new BVModels.QuestState();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            quest = created;
                        }
                        quest.completeWhenUnlocked = reader.ReadBoolean();
                        continue;
                    }
                    case 6:
                    {
                        if (quest == null)
                        {
                            BVModels.QuestState created = new BVModels.QuestState();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            quest = created;
                        }
                        quest.isCollected = reader.ReadBoolean();
                        continue;
                    }
                    default:
                    {
                        if (quest == null)
                        {
                            BVModels.QuestState created = new BVModels.QuestState();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            quest = created;
                        }
                        // Unknown field numbers are skipped once the instance exists, so streams
                        // carrying extra field numbers still read.
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // This is reached for an empty message with a null quest. A default QuestState is
            // created and noted, so the QuestState entry reader always gets a non-null result.
            if (quest == null)
            {
                BVModels.QuestState created = new BVModels.QuestState();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                quest = created;
            }
            return quest;
        }
    }
}
