using UnityEngine;

/// <summary>
/// Furniture where two bunnies dance to breed: while breeding it counts the time since breeding
/// started, at a speed the player can upgrade three times; the egg it makes waits on its egg
/// locator.
/// </summary>
public class DanceFloor : Furniture
{
	public Transform eggLocator;
	public DanceFloorStateEnum state = DanceFloorStateEnum.Idle;
	public double timeSinceStartedBreeding;
	public int musicTrackID;
	public BreedSpeciesDef nSpeciesDef;
	public int reservedEggGuid;
	public int upgradeSpeedLevel;

	public bool hasEgg
	{
		get { return eggLocator != null && eggLocator.childCount > 0; }
	}

	/// <summary>
	/// Each speed level adds the normal speed once more. A negative time is the time since the
	/// state was last saved.
	/// </summary>
	public void applyDeltaTime(double inDeltaTime)
	{
		if (inDeltaTime < 0)
			inDeltaTime = EpochUtils.getNowUTCSeconds() - GlobalDataControl.instance.lastStateTs;
		if (inDeltaTime > 0)
			timeSinceStartedBreeding += inDeltaTime * (1 + upgradeSpeedLevel);
	}

	/// <summary>
	/// Paid in stars: the player's afford check comes first.
	/// </summary>
	public void UpgradeSpeed(int inCost)
	{
		PlayerData.instance.stars -= inCost;
		upgradeSpeedLevel++;
		FurnitureDataControl.instance.autoSave(this);
	}
}
