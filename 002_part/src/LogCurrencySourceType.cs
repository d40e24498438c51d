public enum LogCurrencySourceType
{
	RealMoney
}
