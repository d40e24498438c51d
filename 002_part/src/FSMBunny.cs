using UnityEngine;

/// <summary>
/// A bunny in the garden. A bunny gains a level every ExperiencePerLevel points, and each level
/// adds half its base value to what it sells for.
/// </summary>
public class FSMBunny : MonoBehaviour
{
	public const int ExperiencePerLevel = 100;

	public static int GetLevelFromExperienceAmt(int inExperience)
	{
		return Mathf.Max(0, inExperience) / ExperiencePerLevel;
	}

	public static int GetSellValueWithLevel(int inBaseValue, int inLevel)
	{
		return inBaseValue + inBaseValue * inLevel / 2;
	}
}
