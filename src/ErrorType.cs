/// <summary>
/// Kinds of client error: plain, silent, and prevention.
/// </summary>
public enum ErrorType
{
	ClientError,
	ClientErrorSilent,
	ClientErrorPrevention
}
