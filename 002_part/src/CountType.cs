public enum CountType
{
	BunnyOwned
}
