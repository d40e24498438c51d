using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class BVSerializer : TypeModel {
    /// <summary>
    /// Reads an EggStateList in place: if the caller passes an existing instance its dictionary is
    /// filled rather than replaced, and a null obj is created on first use so an empty message
    /// still yields an instance.
    /// </summary>
    private static global::BVModels.EggStateList Read(global::BVModels.EggStateList obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.EggStateList(), source);}
                    global::BVModels.EggStateList thingy = obj;
                    // newItems1 keeps the original reference so the property is only reassigned
                    // when a fresh dictionary had to be created, leaving an existing dictionary
                    // owned by the caller untouched.
                    System.Collections.Generic.Dictionary<int, global::BVModels.EggState> tmpItems1 = thingy.serializableItems, newItems1 = tmpItems1;
                    if(tmpItems1 == null) tmpItems1 = new System.Collections.Generic.Dictionary<int, global::BVModels.EggState>();
                    // The field number is captured so the loop below keeps consuming consecutive
                    // repeated entries of this same field without going back through the outer
                    // switch.
                    int tmpFieldNo1 = source.FieldNumber;
do { var tmp = tmpItems1; global::System.Collections.Generic.KeyValuePair<int, global::BVModels.EggState> tmpValue1 = default(global::System.Collections.Generic.KeyValuePair<int, global::BVModels.EggState>);
global::ProtoBuf.SubItemToken subToken1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
 // Adding through ICollection calls Dictionary.Add, so a key that appears twice in the stream
 // throws instead of overwriting the earlier entry.
 var tmpPair1 = Read(tmpValue1, source); global::ProtoBuf.ProtoReader.EndSubItem(subToken1, source); ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::BVModels.EggState>>)tmp).Add(tmpPair1); } while (source.TryReadFieldHeader(tmpFieldNo1));
// Only reached after at least one entry was read; a message with no field 1 leaves
// serializableItems as it was, including null.
if(!global::System.Object.ReferenceEquals(newItems1, tmpItems1)) {thingy.serializableItems = tmpItems1;}
                    break;
                }
                default:
                    // The instance is created before skipping an unknown field so that a message
                    // holding only unrecognised fields still produces a non-null result.
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.EggStateList(), source);}
                    source.SkipField();
                    break;
            }
        }
        // Guarantees a non-null return even for a zero-length message; NoteObject registers the
        // new instance with the reader before any nested data could refer to it.
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.EggStateList(), source);}
        return obj;
    }
    

    /// <summary>
    /// Each dictionary entry is written as its own length-prefixed field 1, so the map becomes a
    /// repeated key/value message; entry order follows dictionary enumeration and is not
    /// guaranteed.
    /// </summary>
    private static void Write(global::BVModels.SeqPopUpStateList obj, global::ProtoBuf.ProtoWriter dest) {
        // Only the exact type is accepted; a subclass would lose its extra fields, so it is
        // rejected with an exception rather than written partially.
        if(obj.GetType() != typeof(global::BVModels.SeqPopUpStateList)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.SeqPopUpStateList), obj.GetType());}
        global::System.Collections.Generic.Dictionary<int, global::BVModels.SeqPopUpState> tmpItems1 = obj.serializableItems;
        // A null dictionary writes nothing, which reads back as an untouched collection, not as an
        // empty one.
        if(tmpItems1 != null) {
        foreach(var item in tmpItems1) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
// Passing null to StartSubItem skips reference tracking for the entry, which is a value type and
// has no identity to track.
global::ProtoBuf.SubItemToken token1 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
 Write(item, dest);
global::ProtoBuf.ProtoWriter.EndSubItem(token1, dest);}}
    }
    
    /// <summary>
    /// Same in-place merge as the egg list: entries are appended to an existing dictionary, and a
    /// duplicate key throws during Add.
    /// </summary>
    private static global::BVModels.SeqPopUpStateList Read(global::BVModels.SeqPopUpStateList obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpStateList(), source);}
                    global::BVModels.SeqPopUpStateList thingy = obj;
                    // Remembers the dictionary the object arrived with so the setter only runs
                    // when a new one was allocated.
                    System.Collections.Generic.Dictionary<int, global::BVModels.SeqPopUpState> tmpItems1 = thingy.serializableItems, newItems1 = tmpItems1;
                    if(tmpItems1 == null) tmpItems1 = new System.Collections.Generic.Dictionary<int, global::BVModels.SeqPopUpState>();
                    int tmpFieldNo1 = source.FieldNumber;
do { var tmp = tmpItems1; global::System.Collections.Generic.KeyValuePair<int, global::BVModels.SeqPopUpState> tmpValue1 = default(global::System.Collections.Generic.KeyValuePair<int, global::BVModels.SeqPopUpState>);
global::ProtoBuf.SubItemToken subToken1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
 // Each entry is read between StartSubItem and EndSubItem, which bound the reader to that entry's
 // length so a nested read cannot run into the next entry.
 var tmpPair1 = Read(tmpValue1, source); global::ProtoBuf.ProtoReader.EndSubItem(subToken1, source); ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::BVModels.SeqPopUpState>>)tmp).Add(tmpPair1); } while (source.TryReadFieldHeader(tmpFieldNo1));
if(!global::System.Object.ReferenceEquals(newItems1, tmpItems1)) {thingy.serializableItems = tmpItems1;}
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpStateList(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpStateList(), source);}
        return obj;
    }
    
    /// <summary>
    /// Writes a pop-up sequence state; integers equal to zero and strings equal to null are left
    /// out, so they read back as whatever the target already holds.
    /// </summary>
    private static void Write(global::BVModels.SeqPopUpState obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.SeqPopUpState)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.SeqPopUpState), obj.GetType());}
        int tmp1 = obj.guid;
        // Zero is omitted, which means a stored zero is indistinguishable from an absent field;
        // reading into a reused object with a non-zero guid keeps the old value.
        if (tmp1 != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(tmp1, dest);}
        int tmp2 = obj.seqType;
        if (tmp2 != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(tmp2, dest);}
        string tmp3 = obj.questID;
        // An empty string is still written because only null is skipped, so empty and null survive
        // a round trip as different values.
        if (tmp3 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp3, dest);}
        string tmp4 = obj.giftID;
        if (tmp4 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp4, dest);}
        string tmp5 = obj.titleText;
        if (tmp5 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp5, dest);}
        string tmp6 = obj.dialogText;
        if (tmp6 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp6, dest);}
        int tmp7 = obj.value;
        // Negative values are written as plain varints, which takes ten bytes each; for example -1
        // costs ten bytes where 1 costs one.
        if (tmp7 != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(tmp7, dest);}
    }
    /// <summary>
    /// Fields may arrive in any order and a repeated field number simply overwrites the earlier
    /// value, so the last occurrence wins.
    /// </summary>
    private static global::BVModels.SeqPopUpState Read(global::BVModels.SeqPopUpState obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    obj.guid = source.ReadInt32();
                    break;
                }
                case 2: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    obj.seqType = source.ReadInt32();
                    break;
                }
                case 3: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    global::BVModels.SeqPopUpState thingy = obj;
                    string tmp1 = source.ReadString();
                    // A null result leaves the existing text in place, so reading into a reused
                    // object never clears questID.
                    if(tmp1 != null) {thingy.questID = tmp1;}
                    break;
                }
                case 4: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    global::BVModels.SeqPopUpState thingy = obj;
                    string tmp1 = source.ReadString();
                    if(tmp1 != null) {thingy.giftID = tmp1;}
                    break;
                }
                case 5: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    global::BVModels.SeqPopUpState thingy = obj;
                    string tmp1 = source.ReadString();
                    if(tmp1 != null) {thingy.titleText = tmp1;}
                    break;
                }
                case 6: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    global::BVModels.SeqPopUpState thingy = obj;
                    string tmp1 = source.ReadString();
                    if(tmp1 != null) {thingy.dialogText = tmp1;}
                    break;
                }
                case 7: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    // Fields 1, 2 and 7 are assigned unconditionally because an int read always
                    // yields a value.
                    obj.value = source.ReadInt32();
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.SeqPopUpState(), source);}
        return obj;
    }
    
    /// <summary>
    /// Vector components are fixed four-byte floats; exact zero is skipped, and negative zero
    /// compares equal to zero so its sign is lost on a round trip.
    /// </summary>
    private static void Write(global::BVModels.BVVector2 obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.BVVector2)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.BVVector2), obj.GetType());}
        float tmp1 = obj.x;
        // NaN is not equal to the default, so NaN components are still written.
        if (tmp1 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp1, dest);}
        float tmp2 = obj.y;
        if (tmp2 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp2, dest);}
    }
    /// <summary>
    /// Missing components keep the value already in obj, or the type's default when a new instance
    /// is created here.
    /// </summary>
    private static global::BVModels.BVVector2 Read(global::BVModels.BVVector2 obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
                    obj.x = source.ReadSingle();
                    break;
                }
                case 2: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
                    obj.y = source.ReadSingle();
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector2(), source);}
        return obj;
    }
    /// <summary>
    /// Same skipping rule as the two-component vector: a vector of all zeros writes an empty
    /// message.
    /// </summary>
    private static void Write(global::BVModels.BVVector3 obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.BVVector3)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.BVVector3), obj.GetType());}
        float tmp1 = obj.x;
        if (tmp1 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp1, dest);}
        float tmp2 = obj.y;
        if (tmp2 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp2, dest);}
        float tmp3 = obj.z;
        if (tmp3 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp3, dest);}
    }
    /// <summary>
    /// Components not present in the stream are not reset, so a reused instance can keep stale
    /// coordinates.
    /// </summary>
    private static global::BVModels.BVVector3 Read(global::BVModels.BVVector3 obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    obj.x = source.ReadSingle();
                    break;
                }
                case 2: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    obj.y = source.ReadSingle();
                    break;
                }
                case 3: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    obj.z = source.ReadSingle();
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVVector3(), source);}
        return obj;
    }
    /// <summary>
    /// Rotation components are stored independently with no normalisation; an all-zero rotation,
    /// not an identity, is what an empty message reads back into a fresh instance.
    /// </summary>
    private static void Write(global::BVModels.BVQuaternion obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.BVQuaternion)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.BVQuaternion), obj.GetType());}
        float tmp1 = obj.x;
        if (tmp1 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp1, dest);}
        float tmp2 = obj.y;
        if (tmp2 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp2, dest);}
        float tmp3 = obj.z;
        if (tmp3 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp3, dest);}
        float tmp4 = obj.w;
        if (tmp4 != default(float)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, dest);
global::ProtoBuf.ProtoWriter.WriteSingle(tmp4, dest);}
    }
    /// <summary>
    /// w is field 4 and defaults to zero when absent, so a fresh instance read from a message
    /// lacking it gets w equal to zero.
    /// </summary>
    private static global::BVModels.BVQuaternion Read(global::BVModels.BVQuaternion obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.x = source.ReadSingle();
                    break;
                }
                case 2: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.y = source.ReadSingle();
                    break;
                }
                case 3: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.z = source.ReadSingle();
                    break;
                }
                case 4: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    obj.w = source.ReadSingle();
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.BVQuaternion(), source);}
        return obj;
    }
    /// <summary>
    /// Counter record: guid, typeID and count are dropped when zero, and defID when null.
    /// </summary>
    private static void Write(global::BVModels.CountState obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.CountState)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.CountState), obj.GetType());}
        int tmp1 = obj.guid;
        if (tmp1 != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(tmp1, dest);}
        string tmp2 = obj.defID;
        if (tmp2 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp2, dest);}
        int tmp3 = obj.typeID;
        if (tmp3 != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(tmp3, dest);}
        // A count of zero is not stored, so after reading into a reused object an old non-zero
        // count survives.
        int tmp4 = obj.count;
        if (tmp4 != default(int)) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
global::ProtoBuf.ProtoWriter.WriteInt32(tmp4, dest);}
    }
    /// <summary>
    /// The last occurrence of any field wins; unknown fields are skipped so newer data with extra
    /// fields still loads.
    /// </summary>
    private static global::BVModels.CountState Read(global::BVModels.CountState obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    obj.guid = source.ReadInt32();
                    break;
                }
                case 2: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    global::BVModels.CountState thingy = obj;
                    string tmp1 = source.ReadString();
                    if(tmp1 != null) {thingy.defID = tmp1;}
                    break;
                }
                case 3: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    obj.typeID = source.ReadInt32();
                    break;
                }
                case 4: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    obj.count = source.ReadInt32();
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountState(), source);}
        return obj;
    }
    
    /// <summary>
    /// Same repeated-entry layout as the other keyed lists, with each key/value pair as a field 1
    /// sub-message.
    /// </summary>
    private static void Write(global::BVModels.CountStateList obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.CountStateList)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.CountStateList), obj.GetType());}
        global::System.Collections.Generic.Dictionary<int, global::BVModels.CountState> tmpItems1 = obj.serializableItems;
        if(tmpItems1 != null) {
        foreach(var item in tmpItems1) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.SubItemToken token1 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
 Write(item, dest);
global::ProtoBuf.ProtoWriter.EndSubItem(token1, dest);}}
    }
    /// <summary>
    /// A duplicate key within the stream, or one already present in a reused dictionary, makes Add
    /// throw and aborts the read.
    /// </summary>
    private static global::BVModels.CountStateList Read(global::BVModels.CountStateList obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountStateList(), source);}
                    global::BVModels.CountStateList thingy = obj;
                    System.Collections.Generic.Dictionary<int, global::BVModels.CountState> tmpItems1 = thingy.serializableItems, newItems1 = tmpItems1;
                    if(tmpItems1 == null) tmpItems1 = new System.Collections.Generic.Dictionary<int, global::BVModels.CountState>();
                    // Consecutive field-1 headers are consumed here; entries separated by other
                    // fields are still gathered because the outer loop re-enters this case with
                    // the same dictionary.
                    int tmpFieldNo1 = source.FieldNumber;
do { var tmp = tmpItems1; global::System.Collections.Generic.KeyValuePair<int, global::BVModels.CountState> tmpValue1 = default(global::System.Collections.Generic.KeyValuePair<int, global::BVModels.CountState>);
global::ProtoBuf.SubItemToken subToken1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
 var tmpPair1 = Read(tmpValue1, source); global::ProtoBuf.ProtoReader.EndSubItem(subToken1, source); ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::BVModels.CountState>>)tmp).Add(tmpPair1); } while (source.TryReadFieldHeader(tmpFieldNo1));
if(!global::System.Object.ReferenceEquals(newItems1, tmpItems1)) {thingy.serializableItems = tmpItems1;}
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountStateList(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CountStateList(), source);}
        return obj;
    }
    
    /// <summary>
    /// Contact record made only of strings; each is written when non-null, so empty strings
    /// round-trip as empty.
    /// </summary>
    private static void Write(global::BVModels.CachedSocialBuddy obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.CachedSocialBuddy)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.CachedSocialBuddy), obj.GetType());}
        string tmp1 = obj.socialAccountType;
        if (tmp1 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp1, dest);}
        string tmp2 = obj.socialId;
        if (tmp2 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp2, dest);}
        string tmp3 = obj.@alias;
        if (tmp3 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp3, dest);}
    }
    /// <summary>
    /// A null string from the reader leaves the current value, so fields are overwritten but never
    /// cleared.
    /// </summary>
    private static global::BVModels.CachedSocialBuddy Read(global::BVModels.CachedSocialBuddy obj, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    global::BVModels.CachedSocialBuddy thingy = obj;
                    string tmp1 = source.ReadString();
                    if(tmp1 != null) {thingy.socialAccountType = tmp1;}
                    break;
                }
                case 2: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    global::BVModels.CachedSocialBuddy thingy = obj;
                    string tmp1 = source.ReadString();
                    if(tmp1 != null) {thingy.socialId = tmp1;}
                    break;
                }
                case 3: {
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    global::BVModels.CachedSocialBuddy thingy = obj;
                    string tmp1 = source.ReadString();
                    if(tmp1 != null) {thingy.@alias = tmp1;}
                    break;
                }
                default:
                    if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
                    source.SkipField();
                    break;
            }
        }
        if((object)obj == null) {global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BVModels.CachedSocialBuddy(), source);}
        return obj;
    }
    
    /// <summary>
    /// Key and value are written only when non-null; a pair with a null value produces just the
    /// key.
    /// </summary>
    private static void Write(global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount> obj, global::ProtoBuf.ProtoWriter dest) {
        string tmp1 = obj.Key;
        if(tmp1 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp1, dest);}
        global::BVModels.SocialAccount tmp2 = obj.Value;
        if(tmp2 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
// The value is passed to StartSubItem so the writer can track the reference, unlike the list
// entries which pass null.
global::ProtoBuf.SubItemToken token2 = global::ProtoBuf.ProtoWriter.StartSubItem(tmp2, dest);
 Write(tmp2, dest);
global::ProtoBuf.ProtoWriter.EndSubItem(token2, dest);}
    }
    /// <summary>
    /// The pair is immutable, so key and value are collected into locals and a new pair is built at
    /// the end; anything not in the stream keeps the incoming pair's values.
    /// </summary>
    private static global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount> Read(global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount> obj, global::ProtoBuf.ProtoReader source) {
        var key = obj.Key;
        var val = obj.Value;
        
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
		 string tmp1 = source.ReadString();
                    if(tmp1 != null) {key = tmp1;}
                    break;
                }
                case 2: {
		var tmp1 = val;
                    var tmp2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    // The existing value is handed to the nested reader so it is filled in place
                    // when present.
                    global::BVModels.SocialAccount tmp3 = Read(tmp1, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(tmp2, source);
                    // A null result from the nested read leaves the previous value in place
                    // instead of clearing it.
                    if((object)tmp3 != null) {val = tmp3;}
                    break;
                }
                default:
                    source.SkipField();
                    break;
            }
        }
        
        // A message without field 1 yields whatever key the incoming pair carried, which for
        // default(KeyValuePair) is null.
        obj = new global::System.Collections.Generic.KeyValuePair<string, global::BVModels.SocialAccount>(key, val);
        return obj;
    }
    /// <summary>
    /// Buddy record with three string fields; only non-null values are written.
    /// </summary>
    private static void Write(global::BVModels.GCBuddy obj, global::ProtoBuf.ProtoWriter dest) {
        if(obj.GetType() != typeof(global::BVModels.GCBuddy)) {global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BVModels.GCBuddy), obj.GetType());}
        string tmp1 = obj.playerId;
        if (tmp1 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp1, dest);}
        string tmp2 = obj.@alias;
        if (tmp2 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp2, dest);}
        string tmp3 = obj.network;
        if (tmp3 != null) {global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteString(tmp3, dest);}
    }
}
