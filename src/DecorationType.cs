/// <summary>
/// The three decoration actions: clear, fill and paint.
/// </summary>
public enum DecorationType
{
	Clear,
	Fill,
	Paint
}
