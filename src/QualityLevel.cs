/// <summary>
/// The device's quality level, lowest first.
/// </summary>
public enum QualityLevel
{
	UltraLow,
	Low,
	Medium,
	High
}
