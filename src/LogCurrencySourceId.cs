/// <summary>
/// Source ids for currency log entries; None is the default value.
/// </summary>
public enum LogCurrencySourceId
{
	None,
	Furniture
}
