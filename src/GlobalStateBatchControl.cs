using System;
using System.Collections;
using System.Collections.Generic;
using BVModels;
using skCollisionDetectors;

/// <summary>
/// The player's latest saved state waiting to be sent to the server ("sd"): its time, its state id
/// and the serialized state.
/// </summary>
public class GlobalStateBatchControl : BatchControlBase
{
	public void addGlobalState(string[] inElement)
	{
		saveToFile(string.Join("\n", inElement), false);
	}

	public override Hashtable getDataObject()
	{
		string path = _saveFullPathNameBeingSent != string.Empty ? _saveFullPathNameBeingSent : currSaveFileFullPath;
		Hashtable dataObj = new Hashtable();
		List<string> lines = MonoSingletonNoCreate<SaveLoadManager>.instance.readFile(path);
		// With no batch waiting (as for a player who plays on this device only), the current state.
		string[] element = lines != null ? string.Join("\n", deProcessIfEnabled(lines)).Split('\n')
			: new string[] { EpochUtils.getNowUTCSeconds().ToString(), "0", SerializerUtil.serializeGlobalState((GlobalState)GlobalDataControl.instance.dataManager.getData()) };
		string state = element[element.Length - 1];
		if (!MonoSingletonNoCreate<DebugManager>.instance.dontProcessLocalData)
			state = LocalState.Process(state, UserControl.SaveAliasOfDenBeingViewed);

		dataObj["ts"] = (int)Convert.ToDouble(element[0]);
		dataObj["gSid"] = int.Parse(element[1]);
		dataObj["k"] = UserControl.bvIdOfCurrentPlayer;
		dataObj["d"] = state;
		dataObj["data"] = state;
		return dataObj;
	}
}
