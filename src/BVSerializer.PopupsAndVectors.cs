/*
 * Converts several game-state model types to and from the protocol-buffers wire format through the
 * protobuf-net ProtoWriter and ProtoReader. Each type has a Write/Read pair that must agree on
 * field numbers and wire types; one type has only a Write here. Each Write skips any field that
 * holds its default value. Each Read loops over field headers until the current message or
 * sub-item ends, creates the target object only when needed, and skips unknown fields. The
 * dictionary-backed list types write each entry as a nested sub-item and read entries back through
 * the matching KeyValuePair overloads.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class BVSerializer : TypeModel {
    /// <summary>
    /// Fills obj, or a new EggStateList when obj is null, from the reader's current message,
    /// merging entries into any dictionary the object already holds. Field 1 carries one dictionary
    /// entry per occurrence, and any other field is skipped.
    /// </summary>
    private static global::BVModels.EggStateList Read(global::BVModels.EggStateList obj, global::ProtoBuf.ProtoReader source) {
        int num;
        // ReadFieldHeader yields 0 once the current message or enclosing sub-item is exhausted,
        // which ends the loop; each field handled below must consume exactly its own payload so
        // the next header lines up.
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    // The instance is created lazily and registered with the reader through
                    // NoteObject before any of its members are assigned; the same guard is
                    // repeated in every branch because any field may arrive first.
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.EggStateList(), source);}
                    // original keeps the reference the object arrived with, so the property is
                    // only reassigned when a fresh dictionary had to be created, leaving an
                    // existing dictionary owned by the caller untouched.
                    System.Collections.Generic.Dictionary<int, global::BVModels.EggState> items = obj.serializableItems, original = items;
                    if(items == null) items = new System.Collections.Generic.Dictionary<int, global::BVModels.EggState>();
                    // The field number is captured so the loop below keeps reading entries only
                    // while the next header repeats it. A later field 1 that is not adjacent
                    // re-enters this case and finds the dictionary already assigned, so the
                    // entries accumulate in the same dictionary.
                    int fieldNumber = source.FieldNumber;
do {
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
 // Each entry is bracketed by StartSubItem/EndSubItem because it is length-delimited, and it is
 // added through ICollection.Add, which on a Dictionary throws ArgumentException if the key is
 // already present rather than overwriting it.
 var entry = Read(default(global::System.Collections.Generic.KeyValuePair<int, global::BVModels.EggState>), source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::BVModels.EggState>>)items).Add(entry); } while (source.TryReadFieldHeader(fieldNumber));
if(!global::System.Object.ReferenceEquals(original, items)) {obj.serializableItems = items;}
                    break;
                }
                // Unknown field numbers still force the object into existence, then SkipField
                // discards their payload whatever its wire type.
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.EggStateList(), source);}
                    source.SkipField();
                    break;
            }
        }
        // An empty message never enters the switch, so this guard makes the method return a fresh
        // instance rather than null, for example when every field was default and nothing was
        // written.
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.EggStateList(), source);}
        return obj;
    }
    

    /// <summary>
    /// Writes each dictionary entry as a repeated length-delimited field 1, which is the shape the
    /// matching Read consumes.
    /// </summary>
    private static void Write(global::BVModels.SeqPopUpStateList obj, global::ProtoBuf.ProtoWriter dest) {
        // Only the exact type is accepted; an instance of a subclass is rejected here rather than
        // written with only the base members.
        if(obj.GetType() != typeof(global::BVModels.SeqPopUpStateList)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.SeqPopUpStateList), obj.GetType());}
        global::System.Collections.Generic.Dictionary<int, global::BVModels.SeqPopUpState> items = obj.serializableItems;
        // A null dictionary writes nothing at all, and so does an empty one, so a reader of either
        // sees no field 1 and leaves the target's dictionary as it found it.
        if(items != null) {
        // Entries are emitted in the dictionary's enumeration order; each gets its own header, so
        // three entries produce three field-1 records.
        foreach(var item in items) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
// Null is passed as the instance because the entry is a KeyValuePair struct; the token returned
// here must be handed to EndSubItem so the sub-item's length is closed out.
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
 Write(item, dest);
global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);}}
    }
    
    /// <summary>
    /// Same merge logic as the EggStateList reader: entries are appended into the existing
    /// dictionary when there is one, and a new dictionary is assigned only when there was none.
    /// </summary>
    private static global::BVModels.SeqPopUpStateList Read(global::BVModels.SeqPopUpStateList obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpStateList(), source);}
                    System.Collections.Generic.Dictionary<int, global::BVModels.SeqPopUpState> items = obj.serializableItems, original = items;
                    if(items == null) items = new System.Collections.Generic.Dictionary<int, global::BVModels.SeqPopUpState>();
                    // Adjacent field-1 records are drained in one pass by TryReadFieldHeader,
                    // which consumes the next header only when its number matches.
                    int fieldNumber = source.FieldNumber;
do {
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
 // A repeated key within the stream makes ICollection.Add throw, so duplicate keys end the read
 // with an exception.
 var entry = Read(default(global::System.Collections.Generic.KeyValuePair<int, global::BVModels.SeqPopUpState>), source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::BVModels.SeqPopUpState>>)items).Add(entry); } while (source.TryReadFieldHeader(fieldNumber));
if(!global::System.Object.ReferenceEquals(original, items)) {obj.serializableItems = items;}
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpStateList(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpStateList(), source);}
        return obj;
    }
    
    /// <summary>
    /// Writes up to seven fields; integers equal to 0 and strings equal to null are omitted, so
    /// they cost no bytes and the reader leaves those members untouched.
    /// </summary>
    private static void Write(global::BVModels.SeqPopUpState obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.SeqPopUpState)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.SeqPopUpState), obj.GetType());}
        int guid = obj.guid;
        // For example guid = 42 produces a field-1 varint header followed by one varint byte,
        // while guid = 0 writes nothing.
        if (guid != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(guid, dest);}
        int seqType = obj.seqType;
        // Integers go out as plain varints, so a negative seqType occupies ten bytes on the wire
        // while small positive values take one.
        if (seqType != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(seqType, dest);}
        string questID = obj.questID;
        // Strings are length-prefixed UTF-8 under wire type String; only null is skipped.
        if (questID != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(questID, dest);}
        string giftID = obj.giftID;
        if (giftID != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(giftID, dest);}
        string titleText = obj.titleText;
        if (titleText != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(titleText, dest);}
        string dialogText = obj.dialogText;
        if (dialogText != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(dialogText, dest);}
        int value = obj.value;
        if (value != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(value, dest);}
    }
    /// <summary>
    /// Assigns each known field as it arrives; if a field number repeats, the later value
    /// overwrites the earlier one.
    /// </summary>
    private static global::BVModels.SeqPopUpState Read(global::BVModels.SeqPopUpState obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    obj.guid = source.ReadInt32();
                    break;
                }
                case 2: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    obj.seqType = source.ReadInt32();
                    break;
                }
                case 3: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    // A null result does not overwrite the member, so a string the object already
                    // holds is kept in that case.
                    string value = source.ReadString();
                    if(value != null) {obj.questID = value;}
                    break;
                }
                case 4: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    string value = source.ReadString();
                    if(value != null) {obj.giftID = value;}
                    break;
                }
                case 5: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    string value = source.ReadString();
                    if(value != null) {obj.titleText = value;}
                    break;
                }
                case 6: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    string value = source.ReadString();
                    if(value != null) {obj.dialogText = value;}
                    break;
                }
                case 7: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    obj.value = source.ReadInt32();
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
        return obj;
    }
    
    /// <summary>
    /// Each float goes out as a Fixed32 field, four little-endian bytes after a one-byte header.
    /// For example x = 1.5 and y = 0 writes only field 1, five bytes in total.
    /// </summary>
    private static void Write(global::BVModels.BVVector2 obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.BVVector2)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.BVVector2), obj.GetType());}
        float x = obj.x;
        // Negative zero compares equal to 0f and is omitted, so it reads back as whatever the new
        // instance holds; NaN compares unequal and is written.
        if (x != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(x, dest);}
        float y = obj.y;
        if (y != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(y, dest);}
    }
    /// <summary>
    /// Fields 1 and 2 are read as four-byte singles; a missing field leaves the member at the value
    /// the instance already has.
    /// </summary>
    private static global::BVModels.BVVector2 Read(global::BVModels.BVVector2 obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
                    obj.x = source.ReadSingle();
                    break;
                }
                case 2: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
                    obj.y = source.ReadSingle();
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
        return obj;
    }
    /// <summary>
    /// Same Fixed32 scheme as the two-component vector with a third field for z; an all-zero vector
    /// writes no bytes.
    /// </summary>
    private static void Write(global::BVModels.BVVector3 obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.BVVector3)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.BVVector3), obj.GetType());}
        float x = obj.x;
        if (x != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(x, dest);}
        float y = obj.y;
        if (y != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(y, dest);}
        float z = obj.z;
        if (z != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(z, dest);}
    }
    /// <summary>
    /// Fields 1 to 3 map to x, y and z, and anything else is skipped, so a stream holding a fourth
    /// field still reads without error.
    /// </summary>
    private static global::BVModels.BVVector3 Read(global::BVModels.BVVector3 obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    obj.x = source.ReadSingle();
                    break;
                }
                case 2: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    obj.y = source.ReadSingle();
                    break;
                }
                case 3: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    obj.z = source.ReadSingle();
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
        return obj;
    }
    /// <summary>
    /// Four Fixed32 fields in x, y, z, w order. For example a quaternion with x, y and z at 0 and w
    /// = 1 writes only field 4, five bytes.
    /// </summary>
    private static void Write(global::BVModels.BVQuaternion obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.BVQuaternion)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.BVQuaternion), obj.GetType());}
        float x = obj.x;
        if (x != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(x, dest);}
        float y = obj.y;
        if (y != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(y, dest);}
        float z = obj.z;
        if (z != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(z, dest);}
        float w = obj.w;
        if (w != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(w, dest);}
    }
    /// <summary>
    /// A quaternion whose fields were all omitted comes back as a fresh instance, so any w value
    /// the instance does not already hold is not restored from the stream.
    /// </summary>
    private static global::BVModels.BVQuaternion Read(global::BVModels.BVQuaternion obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.x = source.ReadSingle();
                    break;
                }
                case 2: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.y = source.ReadSingle();
                    break;
                }
                case 3: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.z = source.ReadSingle();
                    break;
                }
                case 4: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.w = source.ReadSingle();
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
        return obj;
    }
    /// <summary>
    /// Writes the id, definition string, type and count as fields 1 to 4, skipping zeros and null
    /// in the same way as the other writers.
    /// </summary>
    private static void Write(global::BVModels.CountState obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.CountState)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.CountState), obj.GetType());}
        int guid = obj.guid;
        if (guid != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(guid, dest);}
        string defID = obj.defID;
        if (defID != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(defID, dest);}
        int typeID = obj.typeID;
        if (typeID != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(typeID, dest);}
        int count = obj.count;
        // A count of 0 is omitted and cannot be told apart on read from a count that was never
        // set.
        if (count != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(count, dest);}
    }
    /// <summary>
    /// Field 2 keeps the existing defID when the reader returns null, while the integer fields are
    /// assigned unconditionally.
    /// </summary>
    private static global::BVModels.CountState Read(global::BVModels.CountState obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    obj.guid = source.ReadInt32();
                    break;
                }
                case 2: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    string value = source.ReadString();
                    if(value != null) {obj.defID = value;}
                    break;
                }
                case 3: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    obj.typeID = source.ReadInt32();
                    break;
                }
                case 4: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    obj.count = source.ReadInt32();
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
        return obj;
    }
    
    /// <summary>
    /// Mirrors the pop-up list writer: one length-delimited field-1 record per dictionary entry,
    /// with nothing written when the dictionary is null or empty.
    /// </summary>
    private static void Write(global::BVModels.CountStateList obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.CountStateList)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.CountStateList), obj.GetType());}
        global::System.Collections.Generic.Dictionary<int, global::BVModels.CountState> items = obj.serializableItems;
        if(items != null) {
        foreach(var item in items) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
 Write(item, dest);
global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);}}
    }
    /// <summary>
    /// Merges CountState entries into the existing dictionary, or into a new one that is assigned
    /// only when none was present.
    /// </summary>
    private static global::BVModels.CountStateList Read(global::BVModels.CountStateList obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountStateList(), source);}
                    System.Collections.Generic.Dictionary<int, global::BVModels.CountState> items = obj.serializableItems, original = items;
                    if(items == null) items = new System.Collections.Generic.Dictionary<int, global::BVModels.CountState>();
                    int fieldNumber = source.FieldNumber;
do {
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
 // Each entry's sub-item must be closed by EndSubItem before the add, so a duplicate key throws
 // only after the entry has been fully consumed.
 var entry = Read(default(global::System.Collections.Generic.KeyValuePair<int, global::BVModels.CountState>), source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::BVModels.CountState>>)items).Add(entry); } while (source.TryReadFieldHeader(fieldNumber));
if(!global::System.Object.ReferenceEquals(original, items)) {obj.serializableItems = items;}
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountStateList(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountStateList(), source);}
        return obj;
    }
    
    /// <summary>
    /// Writes three optional strings as fields 1 to 3; the member written as alias is escaped with
    /// @ in the source.
    /// </summary>
    private static void Write(global::BVModels.CachedSocialBuddy obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.CachedSocialBuddy)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.CachedSocialBuddy), obj.GetType());}
        string socialAccountType = obj.socialAccountType;
        if (socialAccountType != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(socialAccountType, dest);}
        string socialId = obj.socialId;
        if (socialId != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(socialId, dest);}
        string alias = obj.@alias;
        if (alias != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(alias, dest);}
    }
    /// <summary>
    /// Each string field is assigned only when the reader produced a non-null value, so existing
    /// values survive a null read.
    /// </summary>
    private static global::BVModels.CachedSocialBuddy Read(global::BVModels.CachedSocialBuddy obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    string value = source.ReadString();
                    if(value != null) {obj.socialAccountType = value;}
                    break;
                }
                case 2: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    string value = source.ReadString();
                    if(value != null) {obj.socialId = value;}
                    break;
                }
                case 3: {
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    string value = source.ReadString();
                    if(value != null) {obj.@alias = value;}
                    break;
                }
                default:
                    if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    source.SkipField();
                    break;
            }
        }
        if(obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
        return obj;
    }
    
    /// <summary>
    /// Writes a dictionary entry with the string key as field 1 and the SocialAccount value as a
    /// nested message under field 2.
    /// </summary>
    private static void Write(global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount> obj, global::ProtoBuf.ProtoWriter dest) {
        string key = obj.Key;
        if(key != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(key, dest);}
        global::BVModels.SocialAccount value = obj.Value;
        if(value != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
// Unlike the list writers, the actual value instance is passed to StartSubItem, and the token must
// be paired with the EndSubItem below.
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, dest);
 Write(value, dest);
global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);}
    }
    /// <summary>
    /// KeyValuePair is immutable, so key and value are collected into locals, starting from
    /// whatever the incoming pair holds, and a new pair is built once the sub-item ends.
    /// </summary>
    private static global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount> Read(global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount> obj, global::ProtoBuf.ProtoReader source) {
        var key = obj.Key;
        var val = obj.Value;
        
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
		 // A null string leaves the previous key in place; when the pair started as default and
		 // field 1 never arrives, the key stays null.
		 string readKey = source.ReadString();
                    if(readKey != null) {key = readKey;}
                    break;
                }
                case 2: {
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    // The current value is passed in so that the nested reader can fill it instead
                    // of allocating, and a null result does not replace it.
                    global::BVModels.SocialAccount readValue = Read(val, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if(readValue != null) {val = readValue;}
                    break;
                }
                // No object needs creating in this branch because the pair is always built after
                // the loop.
                default:
                    source.SkipField();
                    break;
            }
        }
        
        // The result is a new pair even when no field was read, for example a default pair in
        // yields a pair with null key and null value.
        obj = new global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount>(key, val);
        return obj;
    }
    /// <summary>
    /// Writes three optional strings as fields 1 to 3, skipping any that are null, after rejecting
    /// any subclass instance.
    /// </summary>
    private static void Write(global::BVModels.GCBuddy obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.GCBuddy)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.GCBuddy), obj.GetType());}
        string playerId = obj.playerId;
        if (playerId != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(playerId, dest);}
        string alias = obj.@alias;
        if (alias != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(alias, dest);}
        string network = obj.network;
        if (network != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(network, dest);}
    }
}
