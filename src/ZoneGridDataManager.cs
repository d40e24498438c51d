using System.Collections.Generic;
using BVModels;

/// <summary>
/// The saved state of the zone's tiles: each tile's serializer writes its entry (dig state, hit
/// points, paint) when the state is read, and the den puts the entries back on its tiles when it
/// loads. A tile's guid is its place in the grid, so its entry finds it again.
/// </summary>
public class ZoneGridDataManager : BaseDataManager<ZoneGridStateList>
{
	public ZoneGridDataManager() : base(null)
	{
	}

	public override void setData(object data)
	{
		voItems = (ZoneGridStateList)data ?? new ZoneGridStateList();
	}

	/// <summary>
	/// Each tile of the zone takes back its saved entry, if it has one, and is saved from now on.
	/// </summary>
	public void applyTiles()
	{
		serializableItems.Clear();
		foreach (ZoneGridElement tile in Zone.instance.zoneGrid.grid)
		{
			ZoneGridState state;
			if (voItems.serializableItems.TryGetValue(tile.guid, out state))
				applyTile(tile, state);
			else
				voItems.serializableItems[tile.guid] = state = new ZoneGridState();
			tile.serializer.attach(this, state);
			serializableItems[tile.guid] = tile.serializer;
		}
	}

	private static void applyTile(ZoneGridElement inTile, ZoneGridState inState)
	{
		if (inState.state == (int)DigStateEnum.Rough && inTile.digState == DigStateEnum.Dig)
			Zone.instance.DigOut(inTile);
		else if (inState.state == (int)DigStateEnum.Dig && inTile.digState == DigStateEnum.Rough)
			Zone.instance.FillIn(inTile);
		inTile.hp = inState.hp;
		inTile.isPrettyWall = inState.wallPaperId != null;
		inTile.prettyWallDef = MonoSingleton<ItemData>.instance.GetItemDefWithDefID(inState.wallPaperId);
	}

	public override Dictionary<string, object> customDataRequestGet(int deltaGuid, string fieldKey)
	{
		Dictionary<string, object> response = new Dictionary<string, object>();
		ZoneGridElement tile = ZoneGrid.zoneLookupByGuid[deltaGuid];
		switch (fieldKey)
		{
			case "state":
				response["value"] = (int)tile.digState;
				break;
			case "wallPaperId":
				response["value"] = tile.prettyWallDef != null ? tile.prettyWallDef.defID : null;
				break;
		}
		return response;
	}
}
