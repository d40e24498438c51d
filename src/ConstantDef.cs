/// <summary>
/// Keys shared with the server.
/// </summary>
public static class ConstantDef
{
	public const string BV_ID = "bvId";
}
