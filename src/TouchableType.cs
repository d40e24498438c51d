/// <summary>
/// Kinds of touchable object; None is the default value.
/// </summary>
public enum TouchableType
{
	None,
	Furniture
}
