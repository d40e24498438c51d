using UnityEngine;
using System;

/// <summary>
/// Defines a data element in the CSV file used to load AdControl data.
/// </summary>
[System.Serializable]
public class AdControlDef : CSVReaderItemBase
{
	/// <summary>
	/// These defaults last only until LoadEntry, which overwrites every field below.
	/// </summary>
	public string defId = "-1";
	public string defName = "-1";
	public bool dontUseTimer;
	public bool useRewardTimer = true;
	public bool useGroupTimer = true;
	public bool showRewardCount = true;
	public int rewardGroupCount;
	public int rewardValue;
	public int rewardVideoTimer;
	public int rewardGroupTimer;
	public int minLevel;

	/// <summary>
	/// Reads the entry from the CSV file and assigns it to data members.
	/// </summary>
	public override void LoadEntry()
	{
		// Each argument is the CSV column name read into the field.
		defId = LoadString("DefID");
		defName = LoadString("DefName");
		dontUseTimer = LoadBool("DontUseTimer");
		// Field and column names differ here; the column is UseRewardVideoTimer.
		useRewardTimer = LoadBool("UseRewardVideoTimer");
		useGroupTimer = LoadBool("UseGroupTimer");
		showRewardCount = LoadBool("ShowRewardCount");
		rewardGroupCount = LoadInt("RewardGroupCount");
		rewardValue = LoadInt("RewardValue");
		rewardVideoTimer = LoadInt("RewardVideoTimer");
		rewardGroupTimer = LoadInt("RewardGroupTimer");
		minLevel = LoadInt("MinLevel");

	}
}
