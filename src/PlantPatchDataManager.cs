using BVModels;
using UnityEngine;

/// <summary>
/// The saved state of the den's plant patches, each by its guid: what it grows and how far, written
/// from the patch when the state is read and put back on it when the den loads.
/// </summary>
public class PlantPatchDataManager : BaseDataManager<PlantPatchStateList>
{
	public PlantPatchDataManager(Transform inTransformGroup) : base(inTransformGroup)
	{
	}

	public override void setData(object data)
	{
		voItems = (PlantPatchStateList)data ?? new PlantPatchStateList();
	}

	public override void parseChildren()
	{
		foreach (Transform child in transformGroup)
		{
			PlantPatch patch = child.GetComponent<PlantPatch>();
			if (patch != null)
				voItems.serializableItems[patch.guid] = patch.getState();
		}
	}

	public void applyPatches()
	{
		foreach (Transform child in transformGroup)
		{
			PlantPatch patch = child.GetComponent<PlantPatch>();
			PlantPatchState state;
			if (patch != null && voItems.serializableItems.TryGetValue(patch.guid, out state))
				patch.setState(state);
		}
	}
}
