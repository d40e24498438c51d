/*
 * Keeps the saved state of queued sequential popups in a SeqPopUpStateList, keyed by each popup's
 * guid. parseChildren walks the SequentialPopupManager queue and hands each item marked saveMe to
 * parseChild, which also serves addChild. parseChild skips blacklisted types, gets or creates a
 * SeqPopUpState for the guid, and attaches the item's serializer to this manager and that state.
 * removeChild undoes this by deleting the guid from both dictionaries and detaching the
 * serializer. customDataRequestGet answers field requests for the giftID and questID keys on a
 * registered popup.
 */
using System;
using System.Collections.Generic;

using BVModels;
using UnityEngine;


public class SeqPopUpStateDataManager : BaseDataManager<SeqPopUpStateList>
{

    /// <summary>
    /// Popup types listed here never get a saved state, because parseChild rejects them before any
    /// dictionary is touched.
    /// </summary>
    public List<SequentialPopupType> popUpBlackList;

    public SeqPopUpStateDataManager(Transform targetTransform=null) : base(targetTransform)
	{
		// If anything here throws, the exception is reported and the constructor returns normally,
		// so voItems may still be unset.
		try
		{
            popUpBlackList = new List<SequentialPopupType>();

            popUpBlackList.Add(SequentialPopupType.StarGiftFromFriend);
            popUpBlackList.Add(SequentialPopupType.StarGiftToShare);
            popUpBlackList.Add(SequentialPopupType.NoMoney);
            popUpBlackList.Add(SequentialPopupType.TutorialDialog);
            popUpBlackList.Add(SequentialPopupType.TutorialDialogNoOk);
            popUpBlackList.Add(SequentialPopupType.YesNoDialog);
            popUpBlackList.Add(SequentialPopupType.SplashSingleButton);
            popUpBlackList.Add(SequentialPopupType.SplashAlertNoCloseButton);
            popUpBlackList.Add(SequentialPopupType.DailyBonus);

            // Starts empty; setData can replace it with a loaded list, whose entries parseChild
            // then reuses by guid.
            voItems = new SeqPopUpStateList();
		}
		catch(Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this, ":", ":");
		}
	}

	public override void parseChildren()
	{
		try
		{
            foreach (SequentialPopupItem sequentialPopupItem in MonoSingleton<SequentialPopupManager>.instance.itemQueue)
            {
                // Null items and items without saveMe are skipped here, and parseChild checks
                // saveMe again for calls coming from addChild.
                if (sequentialPopupItem != null && sequentialPopupItem.saveMe)
                {
                    parseChild(sequentialPopupItem);
                }
            }
		}
		catch(Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this, ":", ":");
		}
	}

    void parseChild(SequentialPopupItem seqPopUp)
    {
        try
        {
            // All three tests must pass: non-null, type not in popUpBlackList, and saveMe set.
            if (seqPopUp != null && popUpBlackList.Contains(seqPopUp.seqType) == false && seqPopUp.saveMe)
            {
                SeqPopUpState voSeq;
                // Get-or-create: a guid already in the list, for example one restored by setData,
                // keeps its existing SeqPopUpState instead of getting a fresh one.
                if(voItems.serializableItems.ContainsKey(seqPopUp.guid) == false)
                {
                    voSeq = new SeqPopUpState();
                    voItems.serializableItems[seqPopUp.guid] = voSeq;
                }
                else
                {
                    voSeq = voItems.serializableItems[seqPopUp.guid];
                } 

                if (voSeq != null)
                {
                    // The serializer is stored under the same guid as its state, and removeChild
                    // depends on this shared key to clean up both dictionaries.
                    serializableItems[seqPopUp.guid] = seqPopUp.serializer;
                    seqPopUp.serializer.attach(this, voSeq);
                }
            }
        }
        catch (Exception ex)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this, ":", ":");
        }
    }


   

	public override void addChild(object child)
	{
        // This method has no try block of its own, but parseChild catches and reports its own
        // exceptions.
        if (child != null && child is SequentialPopupItem)
        {
            SequentialPopupItem addSeqPopUp = (SequentialPopupItem)child;

            if (popUpBlackList.Contains(addSeqPopUp.seqType) == false)
            {
                parseChild(addSeqPopUp);
            }
        }
    }

    public override void removeChild(object child)
    {
        try
        {
            if (child != null && child is SequentialPopupItem)
            {
                // Removal happens only when the guid is registered in serializableItems, and the
                // same guid is then also dropped from voItems.
                if (serializableItems.ContainsKey((child as SequentialPopupItem).guid))
                {
                    SequentialPopupItem removeSeqPopUp = (SequentialPopupItem)child;
                    serializableItems.Remove(removeSeqPopUp.guid);
                    voItems.serializableItems.Remove(removeSeqPopUp.guid);
                    if(removeSeqPopUp.serializer != null)
                    {
                        removeSeqPopUp.serializer.detach();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this, ":", ":");
        }
    }

    public override void setData(object data)
    {
        try
        {
            // If data is null or not a SeqPopUpStateList, the as cast gives null and the
            // dereference throws. The catch reports it and voItems stays unchanged.
            if ((data as SeqPopUpStateList).serializableItems != null)
            {
                voItems = (SeqPopUpStateList)data;
            }
        }
        catch (Exception ex)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this, ":", ":");
        }
    }

    public override object getData(bool skipParseChildren=false)
    {
        // The base result is discarded, so callers always receive this manager's voItems.
        base.getData(skipParseChildren);
        return this.voItems;
    }

    

	public override Dictionary<string, object> customDataRequestGet(int deltaGuid, string fieldKey)
	{
        Dictionary<string, object> data = new Dictionary<string, object>();

        try
        {
            // An unknown guid or a serializer without a target leaves the dictionary empty.
            if(serializableItems.ContainsKey(deltaGuid))
            {
                if(serializableItems[deltaGuid].getTarget() != null)
                {
                    switch (fieldKey)
                    {
                        case "giftID":

                            // The type entry is set before the value, so the result holds both
                            // keys whether or not a definition exists.
                            data["type"] = typeof(string);
                            if((serializableItems[deltaGuid].getTarget() as SequentialPopupItem).giftDef != null)
                            {
                                data["value"] = (serializableItems[deltaGuid].getTarget() as SequentialPopupItem).giftDef.defID;
                            }
                            else 
                            {
                                // "-1" is returned as a string when the popup has no gift
                                // definition, so the value type still matches the declared string
                                // type.
                                data["value"] =  "-1";
                            }
                            break;

                        case "questID":

                            data["type"] = typeof(string);
                            if(( serializableItems[deltaGuid].getTarget() as SequentialPopupItem).questDef != null)
                            {
                                data["value"] = (serializableItems[deltaGuid].getTarget() as SequentialPopupItem).questDef.defID;
                            }
                            else 
                            {
                                data["value"] = "-1";
                            }
                            break;

                        default:
                            // Any other field key throws. The catch below reports it, and the
                            // caller receives an empty dictionary.
                            throw new InvalidOperationException("SeqPopUpStateDataControl.customDataRequestGet() You marked a serializable property " + deltaGuid + ":'" + fieldKey + "' as custom and you did not implement a custom response handler! ");
                    }        
                }
            }
            
        }
        catch (Exception ex)
        {
            MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this, ":", ":");
        }

        return data;
    }
}
