using BVModels;

/// <summary>
/// Hands out the ids of the player's world objects, counting on from the last ones of the saved
/// state: one count for the zone's tiles, one for everything else.
/// </summary>
public class GUIDControl
{
	public GuidControl state = new GuidControl();

	public int requestGUID(string inKind = "normal")
	{
		if (inKind == "zoneGrid")
			return ++state.lastAssignedZoneGridGUID;
		return ++state.lastAssignedGUID;
	}
}
