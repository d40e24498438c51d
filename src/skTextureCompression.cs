/// <summary>
/// Provides a protobuf-net TypeModel for nine types. GetKeyImpl turns a type into an integer key,
/// which is its position in knownTypes. Serialize and Deserialize use that key to choose a matching
/// pair of static Write and Read methods. No Write emits any field: each one only checks that the
/// runtime type is exactly the declared type. Each Read consumes a message by skipping every field,
/// and it creates and registers an instance if none was passed in. The order of knownTypes must
/// match the case labels in both switches, because the index returned by GetKeyImpl is the key
/// those switches act on.
/// </summary>
public sealed class skTextureCompression : global::ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Indexed by key: slot 0 holds object and slots 1 to 8 hold the other types. It is assigned
    /// only in the constructor, so a given type keeps the same key for the life of the model.
    /// </summary>
    private readonly System.Type[] knownTypes;
    /// <summary>
    /// Handler for key 0. It writes nothing to dest, so its only observable effect is to reject
    /// values whose runtime type is not exactly object.
    /// </summary>
    private static void Write(object obj, global::ProtoBuf.ProtoWriter dest) {
        // A null obj throws NullReferenceException here rather than writing nothing.
        var actual = obj.GetType();
        // Uses exact equality rather than an assignability test, so any derived type is refused.
        // For example, a string passed under key 0 reaches ThrowUnexpectedSubtype.
        if (actual != typeof(object)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(object), actual);
        }
    }
    /// <summary>
    /// Handler for key 0. A non-null obj is an existing instance and is returned unchanged, because
    /// no field alters it. A null obj causes a fresh object to be created.
    /// </summary>
    private static object Read(object obj, global::ProtoBuf.ProtoReader source) {
        int field;
        // ReadFieldHeader returns 0 or less at the end of the message, which ends the loop. The
        // field number is only tested, never used to pick a member.
        while ((field = source.ReadFieldHeader()) > 0) {
            // The instance is created lazily on the first field header, and NoteObject registers
            // it with the reader as soon as it exists.
            if (obj == null) {
                obj = new object();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            // Discards the payload whatever its wire type. Without this call, the next
            // ReadFieldHeader would read payload bytes as if they were a header.
            source.SkipField();
        }
        // Covers an empty message. With zero fields the loop body never runs, so the instance is
        // created here, and the method therefore never returns null.
        if (obj == null) {
            obj = new object();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 1. It writes no members and throws through ThrowUnexpectedSubtype for any
    /// subclass of LocalState. A null obj fails at GetType.
    /// </summary>
    private static void Write(global::skCollisionDetectors.LocalState obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.LocalState)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.LocalState), actual);
        }
    }
    /// <summary>
    /// Handler for key 1, with the same skip-all loop as the object version. An incoming message
    /// with fields 1 and 2 yields one new LocalState, created on field 1, with both fields skipped.
    /// </summary>
    private static global::skCollisionDetectors.LocalState Read(global::skCollisionDetectors.LocalState obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.LocalState();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.LocalState();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 2. It performs only the exact-type check, so a CDNParser subclass throws
    /// instead of being written as its base.
    /// </summary>
    private static void Write(global::skCollisionDetectors.CDNParser obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.CDNParser)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.CDNParser), actual);
        }
    }
    /// <summary>
    /// Handler for key 2. If the caller passes an existing CDNParser, every field is skipped and
    /// that same instance is returned.
    /// </summary>
    private static global::skCollisionDetectors.CDNParser Read(global::skCollisionDetectors.CDNParser obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.CDNParser();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.CDNParser();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 3, with the same exact-type check and no output.
    /// </summary>
    private static void Write(global::skCollisionDetectors.SocialIdentity obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.SocialIdentity)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.SocialIdentity), actual);
        }
    }
    /// <summary>
    /// Handler for key 3. It reads to the end of the message, so the reader is positioned after it
    /// whether or not an instance was supplied.
    /// </summary>
    private static global::skCollisionDetectors.SocialIdentity Read(global::skCollisionDetectors.SocialIdentity obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.SocialIdentity();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.SocialIdentity();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 4, with the same exact-type check and no output.
    /// </summary>
    private static void Write(global::skCollisionDetectors.SocialDeviceIdentity obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.SocialDeviceIdentity)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.SocialDeviceIdentity), actual);
        }
    }
    /// <summary>
    /// Handler for key 4. It creates at most one SocialDeviceIdentity per call, because creation
    /// happens only while obj is still null.
    /// </summary>
    private static global::skCollisionDetectors.SocialDeviceIdentity Read(global::skCollisionDetectors.SocialDeviceIdentity obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.SocialDeviceIdentity();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.SocialDeviceIdentity();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 5, with the same exact-type check and no output.
    /// </summary>
    private static void Write(global::skCollisionDetectors.SocialTTIdentity obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.SocialTTIdentity)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.SocialTTIdentity), actual);
        }
    }
    /// <summary>
    /// Handler for key 5, with the same skip-all pattern. An empty message still returns a new
    /// instance.
    /// </summary>
    private static global::skCollisionDetectors.SocialTTIdentity Read(global::skCollisionDetectors.SocialTTIdentity obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.SocialTTIdentity();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.SocialTTIdentity();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 6, with the same exact-type check and no output.
    /// </summary>
    private static void Write(global::skCollisionDetectors.SocialTTDeviceIdentity obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.SocialTTDeviceIdentity)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.SocialTTDeviceIdentity), actual);
        }
    }
    /// <summary>
    /// Handler for key 6. NoteObject runs once, when the instance is first created, and never for a
    /// caller-supplied instance.
    /// </summary>
    private static global::skCollisionDetectors.SocialTTDeviceIdentity Read(global::skCollisionDetectors.SocialTTDeviceIdentity obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.SocialTTDeviceIdentity();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.SocialTTDeviceIdentity();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 7, with the same exact-type check and no output.
    /// </summary>
    private static void Write(global::skCollisionDetectors.StarUp obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.StarUp)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.StarUp), actual);
        }
    }
    /// <summary>
    /// Handler for key 7, with the same skip-all pattern as the other Read methods.
    /// </summary>
    private static global::skCollisionDetectors.StarUp Read(global::skCollisionDetectors.StarUp obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.StarUp();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.StarUp();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Handler for key 8, the last slot in knownTypes.
    /// </summary>
    private static void Write(global::skCollisionDetectors.StarDown obj, global::ProtoBuf.ProtoWriter dest) {
        var actual = obj.GetType();
        if (actual != typeof(global::skCollisionDetectors.StarDown)) {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::skCollisionDetectors.StarDown), actual);
        }
    }
    /// <summary>
    /// Handler for key 8, with the same skip-all pattern as the other Read methods.
    /// </summary>
    private static global::skCollisionDetectors.StarDown Read(global::skCollisionDetectors.StarDown obj, global::ProtoBuf.ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (obj == null) {
                obj = new global::skCollisionDetectors.StarDown();
                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null) {
            obj = new global::skCollisionDetectors.StarDown();
            global::ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Array.IndexOf gives -1 for a type that is not registered, such as typeof(string). It also
    /// gives -1 for subclasses, because lookup is by exact Type equality over the nine entries.
    /// </summary>
    protected override int GetKeyImpl(System.Type type) {
        return global::System.Array.IndexOf(this.knownTypes, type);
    }
    /// <summary>
    /// The cast in each case picks the overload at compile time. A value of an unrelated type
    /// throws InvalidCastException at the cast, while a subclass passes the cast and is then
    /// refused inside Write. A key outside 0 to 8 matches no case, so nothing is written.
    /// </summary>
    protected override void Serialize(int key, object value, global::ProtoBuf.ProtoWriter dest) {
        switch (key) {
            case 0:
            // No cast is needed here, because value is already typed object, which resolves to
            // Write(object).
            Write(value, dest);
            break;
            case 1:
            Write((global::skCollisionDetectors.LocalState)value, dest);
            break;
            case 2:
            Write((global::skCollisionDetectors.CDNParser)value, dest);
            break;
            case 3:
            Write((global::skCollisionDetectors.SocialIdentity)value, dest);
            break;
            case 4:
            Write((global::skCollisionDetectors.SocialDeviceIdentity)value, dest);
            break;
            case 5:
            Write((global::skCollisionDetectors.SocialTTIdentity)value, dest);
            break;
            case 6:
            Write((global::skCollisionDetectors.SocialTTDeviceIdentity)value, dest);
            break;
            case 7:
            Write((global::skCollisionDetectors.StarUp)value, dest);
            break;
            case 8:
            Write((global::skCollisionDetectors.StarDown)value, dest);
            break;
        }
    }
    /// <summary>
    /// A null value is allowed in every case, because casting null succeeds. The Read method then
    /// creates the instance.
    /// </summary>
    protected override object Deserialize(int key, object value, global::ProtoBuf.ProtoReader source) {
        switch (key) {
            case 0:
            return Read(value, source);
            case 1:
            return Read((global::skCollisionDetectors.LocalState)value, source);
            case 2:
            return Read((global::skCollisionDetectors.CDNParser)value, source);
            case 3:
            return Read((global::skCollisionDetectors.SocialIdentity)value, source);
            case 4:
            return Read((global::skCollisionDetectors.SocialDeviceIdentity)value, source);
            case 5:
            return Read((global::skCollisionDetectors.SocialTTIdentity)value, source);
            case 6:
            return Read((global::skCollisionDetectors.SocialTTDeviceIdentity)value, source);
            case 7:
            return Read((global::skCollisionDetectors.StarUp)value, source);
            case 8:
            return Read((global::skCollisionDetectors.StarDown)value, source);
        }
        // Reached for any key outside 0 to 8, for example the -1 that GetKeyImpl returns for an
        // unregistered type.
        return null;
    }
    /// <summary>
    /// Array position defines each key. For example, StarDown sits at index 8, so GetKeyImpl
    /// returns 8 and both switches route it to case 8. Reordering this list without changing the
    /// cases would send values to the wrong handlers.
    /// </summary>
    public skTextureCompression() {
        this.knownTypes = new System.Type[] {
            typeof(object),
            typeof(global::skCollisionDetectors.LocalState),
            typeof(global::skCollisionDetectors.CDNParser),
            typeof(global::skCollisionDetectors.SocialIdentity),
            typeof(global::skCollisionDetectors.SocialDeviceIdentity),
            typeof(global::skCollisionDetectors.SocialTTIdentity),
            typeof(global::skCollisionDetectors.SocialTTDeviceIdentity),
            typeof(global::skCollisionDetectors.StarUp),
            typeof(global::skCollisionDetectors.StarDown)
        };
    }
}
