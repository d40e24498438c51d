public enum LogCurrencySourceId
{
	None
}
