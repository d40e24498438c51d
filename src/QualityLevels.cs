/// <summary>
/// Quality levels as ints, in the order of QualityLevel.
/// </summary>
public enum QualityLevels
{
	ULTRA_LOW,
	LOW
}
