/*
 * Keeps a saveable copy of den furniture state. Each Furniture with a guid of 1 or more gets a
 * FurnitureState in voItems, its serializer goes into serializableItems, and the object is cached
 * in FurnitureDataControl.furnitureLookUpCache, all keyed by guid. Dance floors also get a
 * DanceFloorState in a separate list, which parseSerializedList fills by packing each floor's
 * timer, upgrade level, track and breeding flag into one int. Position, rotation and definition id
 * are marked "custom", so the serializer reads them through customDataRequestGet. addChild and
 * removeChild keep the lists and the cache in step, and most methods report exceptions to
 * DebugManager instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization; //needed for ISerializable
using BVModels;

/// <summary>
/// Use this for data persistence.
/// - for ex.: den states. (to save on server).
/// </summary>
public class FurnitureDataManager : BaseDataManager<FurnitureStateList>
{
    /// <summary>
    /// Dance floor states keyed by guid, kept apart from voItems; setDanceFloorData replaces the
    /// whole list.
    /// </summary>
    public DanceFloorStateList danceFloorVoItems;

    /// <summary>
    /// The base constructor runs first, and then both lists are replaced with fresh empty
    /// instances.
    /// </summary>
    public FurnitureDataManager(Transform targetTransform) : base(targetTransform)
    {
        
        //overriding these fields
        danceFloorVoItems = new DanceFloorStateList();
        voItems = new FurnitureStateList();
    }

    /// <summary>
    /// Only direct children of transformGroup are visited. A child without a Furniture component,
    /// or with a guid below 1, is skipped and is not scored either. An exception from one child
    /// ends the loop, so later children are not handled on that pass.
    /// </summary>
    public override void parseChildren()
    {
        try
        {
            //this loop will go through all the child 'Furniture' items which are linked with FurnitureSerializer
            bool firstTimeRowLoading = false;
            foreach (Transform child in transformGroup)
            {
                if (child != null)
                {
                    Furniture tFurn = child.GetComponent<Furniture>();
                    if (tFurn == null || tFurn.guid < 1)
                    {
                        continue;
                    }
                    parseChild(tFurn);
                    DenScoreData.AddFurniture(tFurn);
                }
            }
        }
        catch (Exception _e)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(_e, this, ":", ":");
        }
    }

    /// <summary>
    /// Unlike addChild, this reparses even when the guid is already registered, so the serializer
    /// is attached again to the existing state.
    /// </summary>
    public override void saveChild(object child)
    {
        try
        {
            if (child != null)
            {
                if (child is Furniture)
                {
                    parseChild((child as Furniture));
                }
            }
        }
        catch (Exception _e)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(_e, this, ":", ":");
        }
    }

    /// <summary>
    /// An existing FurnitureState for the guid is reused rather than replaced, so values already
    /// held for that guid survive a reparse.
    /// </summary>
    private void parseChild(Furniture fObj)
    {
        try
        {
            // These property names are the ones the serializer routes to customDataRequestGet
            // instead of reading them from the state object.
            Hashtable _customGetSetProps = new Hashtable
            {
                { "tilePos", "custom" },
                { "rotation", "custom" },
                { "furnitureDefID", "custom" }
            };
            
            // Only guids of 1 or more get a state, a serializer entry and a cache entry.
            if (fObj != null && fObj.guid >= 1)
            {
                FurnitureState tFurnState;
                if (!voItems.serializableItems.ContainsKey(fObj.guid))
                {
                tFurnState = new FurnitureState();
                voItems.serializableItems[fObj.guid] = tFurnState;
                }
                else
                {
                    tFurnState = voItems.serializableItems[fObj.guid];
                }
                // With no serializer, the guid still gets a state in voItems but no serializer
                // entry, no cache entry and no dance floor state.
                if (fObj.serializer != null)
                {
                    serializableItems[fObj.guid] = fObj.serializer;
                    fObj.serializer.attach(this, tFurnState, _customGetSetProps);

                    FurnitureDataControl.furnitureLookUpCache[fObj.guid] = fObj;

                    //Dance floor specific assignment(value object: we are assigning and not reparsing to avoid nested chain calling).
                    if (fObj is DanceFloor)
                        parseDanceFloorChild(fObj as DanceFloor);
                }
            }
        }
        catch (Exception _e)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(_e, this, ":", ":");
        }
    }

    /// <summary>
    /// Only floors in the Breeding state receive the time, and the default of -1 is passed through
    /// unchanged.
    /// </summary>
    public void applyDanceFloorDeltaTime(double deltaTimeIn = -1d)
    {
        try
        {
            if (danceFloorVoItems.serializableItems != null && danceFloorVoItems.serializableItems.Count > 0)
            {
                foreach (var pair in danceFloorVoItems.serializableItems)
                {
                    // This works only for guids that are in the cache; removeChild drops the guid
                    // from this list as well as clearing its cache slot.
                    DanceFloor df = FurnitureDataControl.furnitureLookUpCache[pair.Key] as DanceFloor;
                    if (df != null && df.state == DanceFloorStateEnum.Breeding)
                    {
                        df.applyDeltaTime(deltaTimeIn);
                    }
                }
            }
        }
        catch (Exception _e)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(_e, this, ":", ":");
        }
    }

    #region BaseDataManager overrides
    public override void addChild(object child)
    {
        try
        {
            // A guid already in serializableItems is ignored, so adding the same furniture twice
            // does not attach its serializer again.
            if (child != null && child is Furniture && !serializableItems.ContainsKey((child as Furniture).guid))
            {
                parseChild((Furniture)child);
            }
        }
        catch (Exception _e)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(_e, this, ":", ":");
        }
    }
    public override void removeChild(object child)
    {
        try
        {
            // Furniture whose guid is unknown is ignored. The cache slot is set to null rather
            // than removed.
            if (child != null && child is Furniture && serializableItems.ContainsKey((child as Furniture).guid))
            {
                Furniture fChild = (Furniture)child;
                serializableItems.Remove(fChild.guid);
                voItems.serializableItems.Remove(fChild.guid);
                if (fChild.serializer != null)
                {
                    fChild.serializer.detach();
                }
                FurnitureDataControl.furnitureLookUpCache[fChild.guid] = null;
                if (fChild is DanceFloor)
                {
                    danceFloorVoItems.serializableItems.Remove(fChild.guid);
                }
            }
        }
        catch (Exception _e)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(_e, this, ":", ":");
        }
    }

    /// <summary>
    /// Replaces voItems with the given list. A value of another type throws from the cast, which is
    /// not caught here.
    /// </summary>
    public override void setData(object data)
    {
        voItems = (FurnitureStateList)data;
    }

    /// <summary>
    /// The base getData runs with the same flag, but the method returns voItems rather than the
    /// base result.
    /// </summary>
    public override object getData(bool skipParseChildren = false)
    {
        base.getData(skipParseChildren);
        return voItems;
    }

    /// <summary>
    /// The base list is handled first, then the dance floor states are packed, so one call brings
    /// both lists up to date.
    /// </summary>
    public override void parseSerializedList()
    {
        base.parseSerializedList();
        parseDanceFloorSerializedList();
    }
    #endregion

    #region dance floor related stuff
    /// <summary>
    /// The state is reused or created, and its guid is written on each call. Only the first child
    /// under eggLocator is handed to the egg data manager.
    /// </summary>
    private void parseDanceFloorChild(DanceFloor child)
    {
        if (child != null)
        {
            DanceFloorState tDFState;
            if (!danceFloorVoItems.serializableItems.ContainsKey(child.guid))
            {
                tDFState = new DanceFloorState();
                danceFloorVoItems.serializableItems[child.guid] = tDFState;
            }
            else
            {
                tDFState = danceFloorVoItems.serializableItems[child.guid];
            }
            tDFState.guid = child.guid;
            if (child.eggLocator != null && child.eggLocator.childCount > 0)
            {
                EggDataControl.instance.dataManager.addChild(child.eggLocator.GetChild(0).GetComponent<Egg>());
            }
        }
    }

    /// <summary>
    /// This needs each floor's guid in the lookup cache, which parseChild fills; floors that are
    /// missing or not DanceFloor objects keep their previous packed values.
    /// </summary>
    private void parseDanceFloorSerializedList()
    {
        foreach (var pair in danceFloorVoItems.serializableItems)
        {
            DanceFloor df = FurnitureDataControl.furnitureLookUpCache[pair.Key] as DanceFloor;
            if (df != null)
            {
                int _state = 0;
                // Packs the floor state into one int. Bits 0-18 hold breeding seconds rounded up;
                // the mask wraps anything above 524287. Bits 19-26 hold the speed upgrade level,
                // bits 27-30 the low 4 bits of musicTrackID, and bit 31 is the breeding flag. For
                // example, 12.3 s, speed level 1, track 5 and breeding give
                // 13 | 0x80000 | 0x28000000 | 0x80000000 = 0xA808000D.
                _state |= (int)Math.Ceiling(df.timeSinceStartedBreeding) & 0x7FFFF;
                _state |= (df.upgradeSpeedLevel & 0xFF) << 19;
                _state |= (df.musicTrackID & 0xF) << 27;

                if (df.state == DanceFloorStateEnum.Breeding)
                {
                    // Setting bit 31 makes the packed int negative whenever the floor is breeding.
                    _state |= int.MinValue; //first/leftmost bit flags breeding
                    // speciesId is written only while breeding, so an idle floor keeps whatever
                    // value it last held.
                    pair.Value.speciesId = df.nSpeciesDef.defID;
                }

                // The reserved egg guid and the packed state are written for every floor found,
                // whether or not it is breeding.
                pair.Value.eggReservedGuid = df.reservedEggGuid;
                pair.Value.state = _state;
            }
        }
    }

    public void setDanceFloorData(object data)
    {
        // A null argument leaves the current list in place.
        if (data != null)
        {
            danceFloorVoItems = (DanceFloorStateList)data;
        }
    }

    public object getDanceFloorData(bool skipParseChildren = false)
    {
        return danceFloorVoItems;
    }
    #endregion

#region data request handler
    /// <summary>
    /// Returns a dictionary with "type" and "value" entries for one custom property of the
    /// furniture with that guid. For example, "rotation" gives typeof(Quaternion) and the
    /// transform's rotation. An unknown guid or a missing target gives an empty dictionary.
    /// </summary>
    public override Dictionary<string, object> customDataRequestGet(int deltaGuid, string fieldKey)
        {
            Dictionary<string, object> response = new Dictionary<string, object>();
            try
            {
                if (serializableItems.ContainsKey(deltaGuid) && serializableItems[deltaGuid].getTarget() != null)
                {
                    Furniture tFurn = (Furniture)serializableItems[deltaGuid].getTarget();
                    if (tFurn != null)
                    {
                        switch (fieldKey)
                        {
                            case "tilePos":
                                response["type"] = typeof(Vector3);
                                // tilePos is taken from the transform's world position.
                                response["value"] = tFurn.transform.position;
                                break;
                            case "rotation":
                                response["type"] = typeof(Quaternion);
                                response["value"] = tFurn.transform.rotation;
                                break;
                            case "furnitureDefID":
                                response["type"] = typeof(int);
                                response["value"] = tFurn.itemDef.defID;
                                break;
                            default:
                                // The exception is caught below and reported, and the empty
                                // response is still returned, because nothing was added before the
                                // throw.
                                throw new InvalidOperationException("FurnitureStateVO.customDataRequestGet() You marked a serializable property " + deltaGuid + ":'" + fieldKey + "' as custom and you did not implement a custom response handler! ");
                        }
                        
                    }
                }
            }
            catch (Exception _e)
            {
                MonoSingletonNoCreate<DebugManager>.instance.handleClientException(_e, this, ":", ":");
            }
            return response;
        }
#endregion
}
