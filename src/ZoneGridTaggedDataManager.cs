/*
 * Keeps the set of dig-marked grid tiles for saving and loading, keyed by tile guid. getData
 * rebuilds the set from Zone.instance.digTiles, keeping tiles with y of at least 2 and tag_Dig
 * set. It then copies each known tile's current position into the set and returns it, or returns a
 * fresh list when the tutorial says marked tiles are not saved. setData takes saved data only for
 * the player's own den. applyDigZones then re-marks each saved tile whose guid, position and dig
 * state still match, recolors the dig tiles and calls back.
 */
using System;
using System.Collections.Generic;
using BVModels;
using UnityEngine;

public class ZoneGridTaggedDataManager : BaseDataManager<ZoneGridTaggedList>
{
	/// <summary>
	/// Maps guid to the live tile seen by parseChild; getData reads current positions from it, and
	/// nothing here removes entries.
	/// </summary>
	private Dictionary<int, ZoneGridElement> zoneGridElementLookUps;

	public ZoneGridTaggedDataManager(Transform targetTransform = null)
		: base(targetTransform)
	{
		voItems = new ZoneGridTaggedList();
		zoneGridElementLookUps = new Dictionary<int, ZoneGridElement>();
	}

	public override void parseChildren()
	{
		try
		{
			// A fresh dictionary each time, so tiles no longer in digTiles drop out of the saved
			// set.
			voItems.serializableItems = new Dictionary<int, ZoneGridTag>();
			foreach (ZoneGridElement digTile in Zone.instance.digTiles)
			{
				if (digTile != null && digTile.position.y >= 2f)
				{
					parseChild(digTile);
				}
			}
		}
		catch (Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this);
		}
	}

	public override void saveChild(object child)
	{
		if (child is ZoneGridElement)
		{
			parseChild(child as ZoneGridElement);
		}
	}

	private void parseChild(ZoneGridElement zge)
	{
		try
		{
			// Only tiles with tag_Dig set are recorded; an existing entry for the guid is reused,
			// not replaced.
			if (zge != null && zge.tag_Dig)
			{
				zoneGridElementLookUps[zge.guid] = zge;
				ZoneGridTag tag;
				if (!voItems.serializableItems.ContainsKey(zge.guid))
				{
					tag = new ZoneGridTag();
					voItems.serializableItems[zge.guid] = tag;
				}
				else
				{
					tag = voItems.serializableItems[zge.guid];
				}
				if (tag != null)
				{
					tag.guid = zge.guid;
					voItems.serializableItems[zge.guid] = tag;
				}
			}
		}
		catch (Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this);
		}
	}

	public override void addChild(object child)
	{
		try
		{
			if (child != null && child is ZoneGridElement && !serializableItems.ContainsKey((child as ZoneGridElement).guid))
			{
				parseChild((ZoneGridElement)child);
			}
		}
		catch (Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this);
		}
	}

	public override void removeChild(object child)
	{
		try
		{
			if (child != null && child is ZoneGridElement && serializableItems.ContainsKey((child as ZoneGridElement).guid))
			{
				ZoneGridElement zoneGridElement = (ZoneGridElement)child;
				if (zoneGridElement != null)
				{
					voItems.serializableItems.Remove(zoneGridElement.guid);
				}
			}
		}
		catch (Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this);
		}
	}

	public override void setData(object data)
	{
		try
		{
			// Data for someone else's den is discarded, and an empty list is used.
			if (!UserControl.IsMyDen)
			{
				voItems = new ZoneGridTaggedList();
			}
			else
			{
				voItems = (ZoneGridTaggedList)data;
			}
			if (voItems == null || voItems.serializableItems == null)
			{
				if (voItems == null)
				{
					voItems = new ZoneGridTaggedList();
				}
				voItems.serializableItems = new Dictionary<int, ZoneGridTag>();
			}
		}
		catch (Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this);
		}
	}

	public void applyDigZones(Action callBack)
	{
		try
		{
			if (voItems != null && voItems.serializableItems != null)
			{
				foreach (KeyValuePair<int, ZoneGridTag> serializableItem in voItems.serializableItems)
				{
					ZoneGridTag tag = serializableItem.Value;
					// A guid the grid no longer has finds no tile, and its mark is skipped.
					ZoneGridElement zoneGridElement = ZoneGrid.zoneLookupByGuid.ContainsKey(tag.guid) ? ZoneGrid.zoneLookupByGuid[tag.guid] : null;
					// All three coordinates must match exactly, as floats, and the tile must still
					// be in Dig state.
					if (zoneGridElement != null && zoneGridElement.position.x == tag.position.x && zoneGridElement.position.y == tag.position.y && zoneGridElement.position.z == tag.position.z && zoneGridElement.digState == DigStateEnum.Dig)
					{
						zoneGridElement.tag_Dig = true;
						Zone.instance.digTiles.Add(zoneGridElement);
					}
				}
			}
		}
		catch (Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this);
		}
		// Recoloring and the callback run even if the loop above threw.
		Zone.instance.UpdateTileColorsForDigTiles();
		callBack();
	}

	public override object getData(bool skipParseChildren = false)
	{
		try
		{
			guaranteedInit();
			if (!skipParseChildren)
			{
				parseChildren();
			}
			if (voItems != null && voItems.serializableItems != null)
			{
				// When marked tiles are not saved, a new empty list replaces the set and is
				// returned.
				if (!MonoSingleton<TutorialManager>.instance.saveMarkedTiles)
				{
					voItems = new ZoneGridTaggedList();
				}
				else
				{
					foreach (KeyValuePair<int, ZoneGridTag> serializableItem in voItems.serializableItems)
					{
						// A guid absent from the lookup, e.g. one loaded by setData but never parsed,
						// keeps its saved position.
						if (zoneGridElementLookUps.ContainsKey(serializableItem.Value.guid) && zoneGridElementLookUps[serializableItem.Value.guid] != null)
						{
							ZoneGridElement zoneGridElement = zoneGridElementLookUps[serializableItem.Value.guid];
							serializableItem.Value.position = new BVVector3(zoneGridElement.position.x, zoneGridElement.position.y, zoneGridElement.position.z);
						}
					}
				}
				return voItems;
			}
		}
		catch (Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(ex, this);
		}
		return null;
	}
}
