/*
 * Reads and writes the game's saved state models in protocol buffer wire format, as part of a
 * partial TypeModel subclass with one static Read and Write overload per model type. Each Read
 * loops over field headers, creates its target on the first field if the caller passed null, and
 * registers that object with the reader through NoteObject. A nested message is read by pairing
 * StartSubItem and EndSubItem around a call to the matching overload, so data flows from GameState
 * down through the lists to single entries and vectors. Each Write rejects subclasses, omits
 * members equal to zero or null, and writes dictionaries as a repeated field 1 of key/value
 * sub-messages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using BVModels;

public sealed partial class BVSerializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fills a GameState from the reader and returns it, creating one if instance is null. Field
    /// numbers 1 to 18 are the wire contract with saved data: guid and timeOfDay are plain varint
    /// integers, and every other number holds a nested message for one member. Changing a number
    /// breaks reading existing data.
    /// </summary>
    private static global::BVModels.GameState Read(global::BVModels.GameState instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        // ReadFieldHeader returns zero or less at the end of the current message, which ends the
        // loop. Each known case uses continue to go on to the next header, and the default case's
        // break only leaves the switch, so reading also carries on after an unknown field.
        while((num = source.ReadFieldHeader()) > 0) switch(num)
        {
            case 1:
            {
                // The object is created only when a field actually arrives. NoteObject hands it to
                // the reader right away, before any nested message is read into it.
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                // A later occurrence of field 1 in the same stream overwrites the earlier value,
                // so the last one wins.
                instance.guid = source.ReadInt32();
            }
                continue;
            
            case 2:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                // The token marks the bounds of the nested message. EndSubItem must get this same
                // token after the nested Read returns, or the reader's position and the outer loop
                // get out of step.
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                // The current guidControl is passed in, so incoming fields are merged into an
                // existing object rather than replacing it. If the member is null, the nested Read
                // builds a new one.
                global::BVModels.GuidControl value = Read(instance.guidControl, source);
                ProtoReader.EndSubItem(stoken, source);
                // The member is assigned only for a non-null result, so an existing object is
                // never cleared here.
                if (value != null) instance.guidControl = value;
            }
                continue;

            case 3:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                // The ZoneGridStateList overload adds each entry into the list's existing
                // dictionary. A zone key that is already present therefore makes the read throw.
                global::BVModels.ZoneGridStateList value = Read(instance.zoneList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.zoneList = value;
            }
                continue;

            case 4:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.BunnyStateList value = Read(instance.bunnyList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.bunnyList = value;
            }
                continue;

            case 5:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.BunnyInteractingList value = Read(instance.bunnyInteractingList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.bunnyInteractingList = value;
            }
                continue;

            case 6:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.FurnitureStateList value = Read(instance.furnitureList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.furnitureList = value;
            }
                continue;

            case 7:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.DanceFloorStateList value = Read(instance.danceFloorList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.danceFloorList = value;
            }
                continue;

            case 8:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.PlantPatchStateList value = Read(instance.plantPatchList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.plantPatchList = value;
            }
                continue;

            case 9:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.BugStateList value = Read(instance.bugList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.bugList = value;
            }
                continue;

            case 10:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                // Same pattern as the other list members: field 10 is one length-delimited
                // message, merged into instance.gemList when that member is already set.
                global::BVModels.GemStateList value = Read(instance.gemList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.gemList = value;
            }
                continue;

            case 11:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.QuestStateList value = Read(instance.questList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.questList = value;
            }
                continue;

            case 12:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.GameCamera value = Read(instance.gameCamera, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.gameCamera = value;
            }
                continue;

            case 13:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.EggStateList value = Read(instance.eggList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.eggList = value;
            }
                continue;

            case 14:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.SeqPopUpStateList value = Read(instance.seqPopUpList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.seqPopUpList = value;
            }
                continue;

            case 15:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.AudioState value = Read(instance.audioState, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.audioState = value;
            }
                continue;

            case 16:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                // Field 16 holds the tagged zones, read by the ZoneGridTaggedList overload. That
                // overload throws on a repeated key, just like the zone list.
                global::BVModels.ZoneGridTaggedList value = Read(instance.zoneTaggedList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.zoneTaggedList = value;
            }
                continue;

            case 17:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                // timeOfDay is read as a varint Int32 with no range check, so any 32-bit value is
                // accepted.
                instance.timeOfDay = source.ReadInt32();
            }
                continue;

            case 18:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.CountStateList value = Read(instance.countStateList, source);
                ProtoReader.EndSubItem(stoken, source);
                if (value != null) instance.countStateList = value;
            }
                continue;

            // An unknown field number is skipped, so data with fields added later can still be
            // read, and the skipped values are dropped.
            default:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
                }
                // SkipField consumes the value according to its wire type. Without it, the next
                // ReadFieldHeader would start in the middle of the value.
                source.SkipField();
            }
            break;
        }
        // An empty message, or one made only of unknown fields, still yields a fresh GameState
        // when the caller passed null. The method therefore never returns null.
        if(instance == null)
        {
            ProtoReader.NoteObject(instance = new global::BVModels.GameState(), source);
        }
        return instance;
    }
    /// <summary>
    /// Writes the four counters as fields 1 to 4. The instance must not be null, because GetType is
    /// called on it first.
    /// </summary>
    private static void Write(global::BVModels.GuidControl instance, global::ProtoBuf.ProtoWriter dest)
    {
        // An object of a derived type throws instead of being written as its base type, since only
        // the base members would be written and the rest would be lost.
        if(instance.GetType() != typeof(global::BVModels.GuidControl)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.GuidControl), instance.GetType());
        global::System.Int32 val = instance.lastAssignedGUID;
        // A zero counter is not written at all. On read, the field is then absent and the member
        // keeps whatever value the target object already had.
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        val = instance.lastAssignedSingletonGUID;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        val = instance.lastAssignedZoneGridGUID;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        // Field 4 follows the same zero-omission rule. For example, a
        // lastAssignedPlantPatchGridGUID of 0 produces no bytes, while a value of 5 produces a
        // one-byte header and a one-byte varint.
        val = instance.lastAssignedPlantPatchGridGUID;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
    }

    /// <summary>
    /// Fills a GuidControl from fields 1 to 4, creating one if instance is null. Counters absent
    /// from the stream keep their current values, which is how zeros omitted by Write come back.
    /// </summary>
    private static global::BVModels.GuidControl Read(global::BVModels.GuidControl instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0) switch(num)
        {
            case 1:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GuidControl(), source);
                }
                // Negative values are legal. WriteInt32 encodes them as ten-byte varints, and
                // ReadInt32 reads them back unchanged.
                instance.lastAssignedGUID = source.ReadInt32();
            }
                continue;
            
            case 2:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GuidControl(), source);
                }
                instance.lastAssignedSingletonGUID = source.ReadInt32();
            }
                continue;

            case 3:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GuidControl(), source);
                }
                instance.lastAssignedZoneGridGUID = source.ReadInt32();
            }
                continue;

            case 4:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GuidControl(), source);
                }
                instance.lastAssignedPlantPatchGridGUID = source.ReadInt32();
            }
                continue;

            default:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.GuidControl(), source);
                }
                source.SkipField();
            }
            break;
        }
        if(instance == null)
        {
            ProtoReader.NoteObject(instance = new global::BVModels.GuidControl(), source);
        }
        return instance;
    }
    /// <summary>
    /// Writes one zone cell: three integers as varint fields 1 to 3, three string identifiers as
    /// length-delimited fields 4 to 6, and hp as a fixed 32-bit field 7.
    /// </summary>
    private static void Write(global::BVModels.ZoneGridState instance, global::ProtoBuf.ProtoWriter dest)
    {
        if(instance.GetType() != typeof(global::BVModels.ZoneGridState)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.ZoneGridState), instance.GetType());
        global::System.Int32 val = instance.guid;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        // state and props are written as plain integers. A value of 0 is left out under the same
        // rule as guid.
        val = instance.state;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        val = instance.props;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        // Only null strings are omitted. An empty string is still written as field 4 with length
        // 0, and it reads back as empty rather than null.
        string strVal = instance.wallPaperId;
        if(strVal != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(strVal, dest);
        }
        strVal = instance.floorId;
        if(strVal != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(strVal, dest);
        }
        strVal = instance.pipeId;
        if(strVal != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(strVal, dest);
        }
        float fltVal = instance.hp;
        // The comparison is with 0.0, so both 0 and negative zero are omitted, while NaN compares
        // unequal and is written.
        if(fltVal != 0.0)
        {
            // Fixed32 always takes four bytes after the header, whatever the value, unlike the
            // varint fields above.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(fltVal, dest);
        }
    }

    /// <summary>
    /// Fills a ZoneGridState from fields 1 to 7, creating one if instance is null. Its field
    /// numbers and wire types must match those used by the Write overload above.
    /// </summary>
    private static global::BVModels.ZoneGridState Read(global::BVModels.ZoneGridState instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0) switch(num)
        {
            case 1:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                instance.guid = source.ReadInt32();
            }
                continue;
            
            case 2:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                instance.state = source.ReadInt32();
            }
                continue;

            case 3:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                instance.props = source.ReadInt32();
            }
                continue;

            case 4:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                global::System.String newVal = source.ReadString();
                // A null result leaves the existing wallPaperId in place. A non-null string,
                // including an empty one, replaces it.
                if (newVal != null) instance.wallPaperId = newVal;
            }
                continue;

            case 5:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                global::System.String newVal = source.ReadString();
                if (newVal != null) instance.floorId = newVal;
            }
                continue;

            case 6:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                global::System.String newVal = source.ReadString();
                if (newVal != null) instance.pipeId = newVal;
            }
                continue;

            case 7:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                // ReadSingle reads the four bytes written by WriteSingle. If field 7 is absent, hp
                // keeps its prior value.
                instance.hp = source.ReadSingle();
            }
                continue;

            default:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
                }
                source.SkipField();
            }
            break;
        }
        if(instance == null)
        {
            ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridState(), source);
        }
        return instance;
    }
    /// <summary>
    /// Writes each dictionary entry as its own field-1 sub-message whose content comes from the
    /// KeyValuePair overload. A null dictionary writes nothing, and so does an empty one.
    /// </summary>
    private static void Write(global::BVModels.ZoneGridStateList instance, global::ProtoBuf.ProtoWriter dest)
    {
        if(instance.GetType() != typeof(global::BVModels.ZoneGridStateList)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.ZoneGridStateList), instance.GetType());
        global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridState> oVal = instance.serializableItems;
        if(oVal != null)
        {
            // Entries are written in the dictionary's enumeration order, which the reader does not
            // depend on, because it adds each entry by key.
            using(global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridState>.Enumerator enumerator = oVal.GetEnumerator())
            {
                while(enumerator.MoveNext())
                {
                    global::System.Collections.Generic.KeyValuePair<global::System.Int32, global::BVModels.ZoneGridState> entry = enumerator.Current;
                    // WireType.String marks a length-delimited field. Every sub-message is written
                    // with it, not only text.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    // No object is given to StartSubItem here, unlike the BVVector3 writes below,
                    // where the vector instance itself is passed.
                    global::ProtoBuf.SubItemToken stoken = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                    Write(entry, dest);
                    ProtoWriter.EndSubItem(stoken, dest);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds a ZoneGridStateList from repeated field 1, adding into its existing dictionary when
    /// there is one. The returned list is never null.
    /// </summary>
    private static global::BVModels.ZoneGridStateList Read(global::BVModels.ZoneGridStateList instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0) switch(num)
        {
            case 1:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridStateList(), source);
                }
                global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridState> oVal = instance.serializableItems;
                
                // An existing dictionary is reused, so a read into a populated list merges
                // entries. Only a null member gets a new dictionary.
                global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridState> items = (oVal == null ? new global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridState>() : oVal);
                        {
                    // The current field number is saved so the loop can keep consuming consecutive
                    // entries under that same number.
                    int fieldNumber = source.FieldNumber;
                    do
                    {
                        global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                        // Each entry is read into a default KeyValuePair, so every pair comes only
                        // from the bytes inside this sub-message.
                        global::System.Collections.Generic.KeyValuePair<global::System.Int32, global::BVModels.ZoneGridState> entry = Read(default(global::System.Collections.Generic.KeyValuePair<global::System.Int32, global::BVModels.ZoneGridState>), source);
                        ProtoReader.EndSubItem(stoken, source);
                        // Dictionary.Add throws ArgumentException on a duplicate key. For example,
                        // two entries with key 7 in one stream, or a key 7 already in a reused
                        // dictionary, stop the whole read.
                        items.Add(entry.Key, entry.Value);
                    } while (source.TryReadFieldHeader(fieldNumber));
                }
                // The member is assigned only when a new dictionary was created. A reused
                // dictionary was already changed in place.
                if (items != oVal) instance.serializableItems = items;
            }
                continue;

            default:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridStateList(), source);
                }
                source.SkipField();
            }
            break;
        }
        if(instance == null)
        {
            ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridStateList(), source);
        }
        return instance;
    }
    /// <summary>
    /// Writes a tag's guid as varint field 1 and, when it is set, its position as nested field 2.
    /// Like the other writers, it needs a non-null instance of exactly this type.
    /// </summary>
    private static void Write(global::BVModels.ZoneGridTag instance, global::ProtoBuf.ProtoWriter dest)
    {
        if(instance.GetType() != typeof(global::BVModels.ZoneGridTag)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.ZoneGridTag), instance.GetType());
        global::System.Int32 val = instance.guid;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        // A null position is omitted. On read, the tag's existing position then stays untouched.
        global::BVModels.BVVector3 objVal = instance.position;
        if(objVal != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            // Here the vector object itself is passed to StartSubItem, before the BVVector3
            // overload writes its content between the start and end calls.
            global::ProtoBuf.SubItemToken stoken = global::ProtoBuf.ProtoWriter.StartSubItem(objVal, dest);
            Write(objVal, dest);
            ProtoWriter.EndSubItem(stoken, dest);
        }
    }

    /// <summary>
    /// Fills a ZoneGridTag from fields 1 and 2, creating one if instance is null. Position data is
    /// merged into any existing vector through the BVVector3 overload.
    /// </summary>
    private static global::BVModels.ZoneGridTag Read(global::BVModels.ZoneGridTag instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0) switch(num)
        {
            case 1:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridTag(), source);
                }
                instance.guid = source.ReadInt32();
            }
                continue;
            
            case 2:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridTag(), source);
                }
                global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                global::BVModels.BVVector3 value = Read(instance.position, source);
                ProtoReader.EndSubItem(stoken, source);
                // A null result from the vector read keeps the current position, so an existing
                // vector object is never cleared by this method.
                if (value != null) instance.position = value;
            }
                continue;

            default:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridTag(), source);
                }
                source.SkipField();
            }
            break;
        }
        if(instance == null)
        {
            ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridTag(), source);
        }
        return instance;
    }
    /// <summary>
    /// Same layout as the zone list writer: one field-1 sub-message for each dictionary entry, in
    /// enumeration order, and nothing at all for a null or empty dictionary.
    /// </summary>
    private static void Write(global::BVModels.ZoneGridTaggedList instance, global::ProtoBuf.ProtoWriter dest)
    {
        if(instance.GetType() != typeof(global::BVModels.ZoneGridTaggedList)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.ZoneGridTaggedList), instance.GetType());
        global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridTag> oVal = instance.serializableItems;
        if(oVal != null)
        {
            using(global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridTag>.Enumerator enumerator = oVal.GetEnumerator())
            {
                while(enumerator.MoveNext())
                {
                    global::System.Collections.Generic.KeyValuePair<global::System.Int32, global::BVModels.ZoneGridTag> entry = enumerator.Current;
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.SubItemToken stoken = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                    Write(entry, dest);
                    ProtoWriter.EndSubItem(stoken, dest);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds a ZoneGridTaggedList from repeated field 1. It merges into an existing dictionary
    /// and throws on a duplicate key, like the zone list reader.
    /// </summary>
    private static global::BVModels.ZoneGridTaggedList Read(global::BVModels.ZoneGridTaggedList instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0) switch(num)
        {
            case 1:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridTaggedList(), source);
                }
                global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridTag> oVal = instance.serializableItems;
                
                // A null member gets a new dictionary, which is attached by the check after the
                // entry loop. A non-null one is filled in place.
                global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridTag> items = (oVal == null ? new global::System.Collections.Generic.Dictionary<global::System.Int32, global::BVModels.ZoneGridTag>() : oVal);
                        {
                    int fieldNumber = source.FieldNumber;
                    do
                    {
                        global::ProtoBuf.SubItemToken stoken = ProtoReader.StartSubItem(source);
                        global::System.Collections.Generic.KeyValuePair<global::System.Int32, global::BVModels.ZoneGridTag> entry = Read(default(global::System.Collections.Generic.KeyValuePair<global::System.Int32, global::BVModels.ZoneGridTag>), source);
                        ProtoReader.EndSubItem(stoken, source);
                        // A key already present, from earlier in the stream or from a reused
                        // dictionary, makes Add throw and ends the read.
                        items.Add(entry.Key, entry.Value);
                    } while (source.TryReadFieldHeader(fieldNumber));
                }
                if (items != oVal) instance.serializableItems = items;
            }
                continue;

            default:
            {
                if(instance == null)
                {
                    ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridTaggedList(), source);
                }
                source.SkipField();
            }
            break;
        }
        if(instance == null)
        {
            ProtoReader.NoteObject(instance = new global::BVModels.ZoneGridTaggedList(), source);
        }
        return instance;
    }
    /// <summary>
    /// Writes a gem: guid and gemId as varint fields 1 and 2, each omitted when zero, and position
    /// as nested field 3 when it is not null.
    /// </summary>
    private static void Write(global::BVModels.GemState instance, global::ProtoBuf.ProtoWriter dest)
    {
        if(instance.GetType() != typeof(global::BVModels.GemState)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.GemState), instance.GetType());
        global::System.Int32 val = instance.guid;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        // gemId reuses val and the same zero check, so a gem whose gemId is 0 writes no field 2.
        val = instance.gemId;
        if(val != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
        // A null position writes no field 3. A non-null one is framed with a sub-item token, as in
        // the tag writer.
        global::BVModels.BVVector3 objVal = instance.position;
        if(objVal != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.SubItemToken stoken = global::ProtoBuf.ProtoWriter.StartSubItem(objVal, dest);
            Write(objVal, dest);
            ProtoWriter.EndSubItem(stoken, dest);
        }
    }
}
