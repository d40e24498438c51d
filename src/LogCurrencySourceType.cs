/// <summary>
/// Where a logged currency change came from, written by name into CUR log entries.
/// </summary>
public enum LogCurrencySourceType
{
	RealMoney,
	Store,
	GemLode,
	Tutorial
}
