public enum DecorationType
{
	Clear,
	Fill
}
