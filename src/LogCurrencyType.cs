/// <summary>
/// Currency named in a currency log entry, written by its name.
/// </summary>
public enum LogCurrencyType
{
	Stars,
	Gems
}
