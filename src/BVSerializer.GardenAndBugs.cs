/*
 * Converts the game's save-state model types to and from the protobuf wire format by hand, using
 * protobuf-net's ProtoReader and ProtoWriter. Record writers emit each non-default field under a
 * fixed field number. Record readers walk field headers and fill either a passed-in instance or
 * one they create lazily. The list types wrap int-keyed dictionaries: their writers emit every
 * entry as a repeated field 1 sub-message through the KeyValuePair overload, and their readers
 * merge those entries back into a dictionary. Unknown field numbers are skipped on read, so the
 * numbers used by a type's Write and Read must stay in step.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using BVModels;

public sealed partial class BVSerializer : TypeModel
{
    /// <summary>
    /// Reads fields 1 to 4 (guid, state, speciesId, eggReservedGuid) until ReadFieldHeader returns
    /// 0, which marks the end of the current sub-message or stream. When obj is passed in non-null,
    /// the values read are merged into it, and fields absent from the data keep their current
    /// values.
    /// </summary>
    private static DanceFloorState Read(DanceFloorState obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        // The instance is created on the first field seen and registered with
                        // NoteObject straight away. The same guard repeats in every case because
                        // any field number may be the first to arrive.
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new DanceFloorState(), reader);
                        }
                        obj.guid = reader.ReadInt32();
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new DanceFloorState(), reader);
                        }
                        obj.state = reader.ReadInt32();
                        continue;
                    }
                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new DanceFloorState(), reader);
                        }
                        // A null from ReadString leaves the existing speciesId untouched instead
                        // of overwriting it with null.
                        string speciesId = reader.ReadString();
                        if (speciesId == null)
                        {
                            continue;
                        }
                        obj.speciesId = speciesId;
                        continue;
                    }
                case 4:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new DanceFloorState(), reader);
                        }
                        obj.eggReservedGuid = reader.ReadInt32();
                        continue;
                    }
            }

            // Field numbers not matched above fall through to here. The object is still created,
            // so the result is not null, and SkipField consumes the unknown payload so the loop
            // stays aligned on the next header.
            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new DanceFloorState(), reader);
            }
            reader.SkipField();
        }


        // obj can still be null here only when no field was read at all, for example an empty
        // sub-message with no instance passed in. The caller then gets a fresh default instance
        // instead of null.
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new DanceFloorState(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Serializes the dictionary as a sequence of entries. The wrapper itself has no other fields
    /// on the wire.
    /// </summary>
    private static void Write(DanceFloorStateList obj, ProtoWriter writer)
    {
        // Only the exact type is accepted; an instance of a derived type is handed to
        // ThrowUnexpectedSubtype and is not written with this layout.
        if (obj.GetType() != typeof(DanceFloorStateList))
        {
            ThrowUnexpectedSubtype(typeof(DanceFloorStateList), obj.GetType());
        }
        var serializableItems = obj.serializableItems;
        // A null dictionary writes no bytes, and so does an empty one, so the two cannot be told
        // apart on read. Either way the reader leaves serializableItems as the new instance starts
        // it.
        if (serializableItems == null)
        {
            return;
        }
        using (var enumerator = serializableItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;


                // Each entry is its own length-delimited field 1, which makes the dictionary a
                // repeated message field. StartSubItem and EndSubItem frame the pair that the
                // KeyValuePair overload of Write emits. For example, two entries give two field 1
                // records, one after the other.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(null, writer);
                Write(entry, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// Rebuilds the dictionary from the repeated field 1 entries written by the matching Write.
    /// Every other field is skipped.
    /// </summary>
    private static DanceFloorStateList Read(DanceFloorStateList obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new DanceFloorStateList(), reader);
                        }
                        // An existing dictionary is reused, so reading into a populated object
                        // adds to its entries rather than replacing them. A new dictionary is made
                        // only when there is none.
                        var dictionary = obj.serializableItems;
                        var original = dictionary;
                        if (dictionary == null)
                        {
                            dictionary = new Dictionary<int, DanceFloorState>();
                        }


                        // Consecutive entries share field number 1, so TryReadFieldHeader consumes
                        // the next header only when it matches, and the do-while reads a whole run
                        // in one pass. A later run of field 1, separated by another field,
                        // re-enters this case and appends to the same dictionary, which by then is
                        // stored on obj.
                        var fieldNumber = reader.FieldNumber;
                        do
                        {
                            var item = default(KeyValuePair<int, DanceFloorState>);
                            // StartSubItem bounds the read to this entry's length prefix, so the
                            // pair reader stops at the entry's end and EndSubItem resumes the
                            // outer message.
                            var token = ProtoReader.StartSubItem(reader);
                            item = Read(item, reader);
                            // Adding through ICollection calls Dictionary.Add. A key that appears
                            // twice, for example two entries both keyed 5, throws
                            // ArgumentException rather than replacing the first value.
                            ProtoReader.EndSubItem(token, reader);
                            ((ICollection<KeyValuePair<int, DanceFloorState>>)dictionary).Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));

                        // The dictionary is assigned back only when a new one was created; a
                        // reused dictionary already holds the added entries.
                        if (original != dictionary)
                        {
                            obj.serializableItems = dictionary;
                        }
                        continue;
                    }
            }

            // Any field other than 1 is skipped after the wrapper is created.
            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new DanceFloorStateList(), reader);
            }
            reader.SkipField();
        }


        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new DanceFloorStateList(), reader);
        }
        return obj;
    }



    /// <summary>
    /// Writes up to seven fields in ascending number order, each only when it differs from its type
    /// default (0, null or 0.0). A fully default object therefore produces an empty message. A
    /// field with a zero value is absent on the wire, so on read it keeps whatever value the
    /// instance already holds.
    /// </summary>
    private static void Write(PlantPatchState obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(PlantPatchState))
        {
            ThrowUnexpectedSubtype(typeof(PlantPatchState), obj.GetType());
        }
        var guid = obj.guid;
        if (guid != 0)
        {
            // Int32 values go out as varints. Under the protobuf encoding, a small positive value
            // such as 300 takes two bytes, while any negative value takes ten.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(guid, writer);
        }
        var plantDefId = obj.plantDefId;
        if (plantDefId != null)
        {
            // String fields are length-delimited, which is why the header uses WireType.String.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(plantDefId, writer);
        }
        var growthTime = obj.growthTime;
        if (growthTime != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(growthTime, writer);
        }
        var pickTime = obj.pickTime;
        if (pickTime != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(pickTime, writer);
        }
        var bonusTime = obj.bonusTime;
        if (bonusTime != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteInt32(bonusTime, writer);
        }
        var timeSincePlanted = obj.timeSincePlanted;
        // The comparison with 0.0 also skips -0.0, since the two compare equal in C#. NaN compares
        // unequal, so it is written.
        if (timeSincePlanted != 0.0)
        {
            // The double goes out as eight fixed bytes under Fixed64, which matches ReadDouble in
            // field 6 of the reader below.
            ProtoWriter.WriteFieldHeader(6, WireType.Fixed64, writer);
            ProtoWriter.WriteDouble(timeSincePlanted, writer);
        }
        var reservedFoodGuid = obj.reservedFoodGuid;
        if (reservedFoodGuid != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
            ProtoWriter.WriteInt32(reservedFoodGuid, writer);
        }
    }

    /// <summary>
    /// Mirrors the PlantPatchState writer: fields 1 to 7 are read in whatever order they arrive and
    /// merged into obj, and a field missing from the data leaves its member unchanged.
    /// </summary>
    private static PlantPatchState Read(PlantPatchState obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
                        }
                        obj.guid = reader.ReadInt32();
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
                        }
                        // A null result keeps the current plantDefId.
                        string plantDefId = reader.ReadString();
                        if (plantDefId == null)
                        {
                            continue;
                        }
                        obj.plantDefId = plantDefId;
                        continue;
                    }
                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
                        }
                        obj.growthTime = reader.ReadInt32();
                        continue;
                    }
                case 4:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
                        }
                        obj.pickTime = reader.ReadInt32();
                        continue;
                    }
                case 5:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
                        }
                        obj.bonusTime = reader.ReadInt32();
                        continue;
                    }
                case 6:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
                        }
                        // Reads the eight-byte value written under Fixed64 for field 6.
                        obj.timeSincePlanted = reader.ReadDouble();
                        continue;
                    }
                case 7:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
                        }
                        obj.reservedFoodGuid = reader.ReadInt32();
                        continue;
                    }
            }

            // Any header outside 1 to 7 lands here and is skipped, so data carrying extra fields
            // still loads.
            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
            }
            reader.SkipField();
        }


        // An empty message with no instance passed in still returns a new default PlantPatchState.
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new PlantPatchState(), reader);
        }
        return obj;
    }



    /// <summary>
    /// Writes each PlantPatchState entry as a repeated field 1 sub-message. A null or empty
    /// dictionary produces no bytes.
    /// </summary>
    private static void Write(PlantPatchStateList obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(PlantPatchStateList))
        {
            ThrowUnexpectedSubtype(typeof(PlantPatchStateList), obj.GetType());
        }
        var serializableItems = obj.serializableItems;
        if (serializableItems == null)
        {
            return;
        }
        using (var enumerator = serializableItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;


                // The pair goes through the KeyValuePair overload of Write inside a
                // length-prefixed sub-item, as in the other list writers.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(null, writer);
                Write(entry, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Collects runs of field 1 into the int-to-PlantPatchState dictionary, reusing any dictionary
    /// already on obj.
    /// </summary>
    private static PlantPatchStateList Read(PlantPatchStateList obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new PlantPatchStateList(), reader);
                        }
                        var dictionary = obj.serializableItems;
                        var original = dictionary;
                        if (dictionary == null)
                        {
                            dictionary = new Dictionary<int, PlantPatchState>();
                        }


                        // The do-while loop drains consecutive field 1 headers; a later, separated
                        // run comes back through this case and keeps filling the same dictionary.
                        var fieldNumber = reader.FieldNumber;
                        do
                        {
                            var item = default(KeyValuePair<int, PlantPatchState>);
                            var token = ProtoReader.StartSubItem(reader);
                            // StartSubItem and EndSubItem confine the pair reader to one entry's
                            // bytes.
                            item = Read(item, reader);
                            // A duplicate key throws from Dictionary.Add instead of overwriting
                            // the earlier entry.
                            ProtoReader.EndSubItem(token, reader);
                            ((ICollection<KeyValuePair<int, PlantPatchState>>)dictionary).Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));

                        if (original != dictionary)
                        {
                            obj.serializableItems = dictionary;
                        }
                        continue;
                    }
            }

            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new PlantPatchStateList(), reader);
            }
            reader.SkipField();
        }


        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new PlantPatchStateList(), reader);
        }
        return obj;
    }

    //BugCollectableState
    private static void Write(BugCollectableState obj, ProtoWriter writer)
    {
        // Exact-type check; a derived instance is rejected through ThrowUnexpectedSubtype.
        if (obj.GetType() != typeof(BugCollectableState))
        {
            ThrowUnexpectedSubtype(typeof(BugCollectableState), obj.GetType());
        }

        // Three int fields, each omitted when zero. An ownedNumber of 0 is therefore not written,
        // and on read the member keeps the value the instance already holds.
        var guid = obj.guid;
        if (guid != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(guid, writer);
        }
        var patternID = obj.patternID;
        if (patternID != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(patternID, writer);
        }
        var ownedNumber = obj.ownedNumber;
        if (ownedNumber != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(ownedNumber, writer);
        }
    }

    /// <summary>
    /// Reads guid, patternID and ownedNumber from fields 1 to 3 and skips any other field number.
    /// </summary>
    private static BugCollectableState Read(BugCollectableState obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugCollectableState(), reader);
                        }
                        obj.guid = reader.ReadInt32();
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugCollectableState(), reader);
                        }
                        obj.patternID = reader.ReadInt32();
                        continue;
                    }
                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugCollectableState(), reader);
                        }
                        obj.ownedNumber = reader.ReadInt32();
                        continue;
                    }
            }

            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new BugCollectableState(), reader);
            }
            reader.SkipField();
        }


        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new BugCollectableState(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes each BugCollectableState entry as a repeated field 1 sub-message. A null dictionary
    /// returns before anything is written.
    /// </summary>
    private static void Write(BugCollectionList obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(BugCollectionList))
        {
            ThrowUnexpectedSubtype(typeof(BugCollectionList), obj.GetType());
        }
        var serializableItems = obj.serializableItems;
        if (serializableItems == null)
        {
            return;
        }
        using (var enumerator = serializableItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(null, writer);
                Write(entry, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// Rebuilds the int-to-BugCollectableState dictionary from consecutive or separated runs of
    /// field 1, merging into any dictionary already present.
    /// </summary>
    private static BugCollectionList Read(BugCollectionList obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugCollectionList(), reader);
                        }
                        var dictionary = obj.serializableItems;
                        var original = dictionary;
                        if (dictionary == null)
                        {
                            dictionary = new Dictionary<int, BugCollectableState>();
                        }


                        var fieldNumber = reader.FieldNumber;
                        do
                        {
                            var item = default(KeyValuePair<int, BugCollectableState>);
                            var token = ProtoReader.StartSubItem(reader);
                            // Each pair is read inside its own sub-item bounds; adding a key that
                            // is already present throws.
                            item = Read(item, reader);
                            ProtoReader.EndSubItem(token, reader);
                            ((ICollection<KeyValuePair<int, BugCollectableState>>)dictionary).Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));

                        if (original != dictionary)
                        {
                            obj.serializableItems = dictionary;
                        }
                        continue;
                    }
            }

            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new BugCollectionList(), reader);
            }
            reader.SkipField();
        }

        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new BugCollectionList(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes guid and patternID as varints when non-zero, then the nested position as field 3.
    /// </summary>
    private static void Write(BugState obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(BugState))
        {
            ThrowUnexpectedSubtype(typeof(BugState), obj.GetType());
        }

        var guid = obj.guid;
        if (guid != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(guid, writer);
        }
        var patternID = obj.patternID;
        if (patternID != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(patternID, writer);
        }
        // position is the last field, so returning early when it is null skips nothing else.
        // Otherwise it is nested under field 3 as a length-delimited sub-message produced by its
        // own Write overload.
        var position = obj.position;
        if (position == null)
        {
            return;
        }
        ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
        var token = ProtoWriter.StartSubItem(position, writer);
        Write(position, writer);
        ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Reads guid, patternID and the nested position. Field 3 merges into the existing position
    /// object when one is present.
    /// </summary>
    private static BugState Read(BugState obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugState(), reader);
                        }
                        obj.guid = reader.ReadInt32();
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugState(), reader);
                        }
                        obj.patternID = reader.ReadInt32();
                        continue;
                    }
                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugState(), reader);
                        }
                        // The current position is handed to the nested reader, so fields inside
                        // the sub-message update it in place.
                        var position = obj.position;
                        var token = ProtoReader.StartSubItem(reader);
                        var readPosition = Read(position, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // A null result leaves obj.position as it was.
                        if (readPosition == null)
                        {
                            continue;
                        }
                        obj.position = readPosition;
                        continue;
                    }
            }

            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new BugState(), reader);
            }
            // Unrecognised fields are skipped, as in the other readers.
            reader.SkipField();
        }

        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new BugState(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes each BugState entry as a repeated field 1 sub-message. Each BugState may carry its
    /// own nested position inside that entry.
    /// </summary>
    private static void Write(BugStateList obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(BugStateList))
        {
            ThrowUnexpectedSubtype(typeof(BugStateList), obj.GetType());
        }
        var serializableItems = obj.serializableItems;
        if (serializableItems == null)
        {
            return;
        }
        using (var enumerator = serializableItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;


                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(null, writer);
                Write(entry, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// Fills the int-to-BugState dictionary from field 1 runs. The do-while with TryReadFieldHeader
    /// takes a whole run of consecutive entries at once.
    /// </summary>
    private static BugStateList Read(BugStateList obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new BugStateList(), reader);
                        }
                        var dictionary = obj.serializableItems;
                        var original = dictionary;
                        if (dictionary == null)
                        {
                            dictionary = new Dictionary<int, BugState>();
                        }


                        var fieldNumber = reader.FieldNumber;
                        do
                        {
                            var item = default(KeyValuePair<int, BugState>);
                            var token = ProtoReader.StartSubItem(reader);
                            // The pair reader sees only this entry's bytes between StartSubItem
                            // and EndSubItem. A repeated key throws from Dictionary.Add.
                            item = Read(item, reader);
                            ProtoReader.EndSubItem(token, reader);
                            ((ICollection<KeyValuePair<int, BugState>>)dictionary).Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));

                        if (original != dictionary)
                        {
                            obj.serializableItems = dictionary;
                        }
                        continue;
                    }
            }

            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new BugStateList(), reader);
            }
            reader.SkipField();
        }

        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new BugStateList(), reader);
        }
        return obj;
    }


    //QuestStateList
    private static void Write(QuestStateList obj, ProtoWriter writer)
    {
        // The exact QuestStateList type is required; subclasses are rejected through
        // ThrowUnexpectedSubtype.
        if (obj.GetType() != typeof(QuestStateList))
        {
            ThrowUnexpectedSubtype(typeof(QuestStateList), obj.GetType());
        }
        var serializableItems = obj.serializableItems;
        if (serializableItems == null)
        {
            return;
        }
        using (var enumerator = serializableItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;


                // Quest entries use the same repeated field 1 layout as the other lists, with the
                // KeyValuePair overload writing each pair inside a length-prefixed sub-item.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(null, writer);
                Write(entry, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// Reads repeated field 1 entries into the int-to-QuestState dictionary and merges into any
    /// dictionary already on obj.
    /// </summary>
    private static QuestStateList Read(QuestStateList obj, ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new QuestStateList(), reader);
                        }
                        var dictionary = obj.serializableItems;
                        var original = dictionary;
                        if (dictionary == null)
                        {
                            dictionary = new Dictionary<int, QuestState>();
                        }


                        // Consecutive entries are read in one pass; a separated run of field 1
                        // re-enters this case and appends to the stored dictionary.
                        var fieldNumber = reader.FieldNumber;
                        do
                        {
                            var item = default(KeyValuePair<int, QuestState>);
                            var token = ProtoReader.StartSubItem(reader);
                            item = Read(item, reader);
                            ProtoReader.EndSubItem(token, reader);
                            ((ICollection<KeyValuePair<int, QuestState>>)dictionary).Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));

                        // Assignment happens only when a new dictionary was made here.
                        if (original != dictionary)
                        {
                            obj.serializableItems = dictionary;
                        }
                        continue;
                    }
            }

            if (obj == null)
            {
                ProtoReader.NoteObject(obj = new QuestStateList(), reader);
            }
            reader.SkipField();
        }


        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new QuestStateList(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes each egg entry as a repeated field 1 sub-message. A null or empty dictionary writes
    /// nothing.
    /// </summary>
    private static void Write(EggStateList obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(EggStateList))
        {
            ThrowUnexpectedSubtype(typeof(EggStateList), obj.GetType());
        }
        var serializableItems = obj.serializableItems;
        if (serializableItems == null)
        {
            return;
        }
        using (var enumerator = serializableItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;


                // Each pair is framed by StartSubItem and EndSubItem so that a reader can tell
                // where one entry ends and the next begins.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(null, writer);
                Write(entry, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
}
