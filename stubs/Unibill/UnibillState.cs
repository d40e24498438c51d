// Stand-in of the Unibill in-app purchase plug-in: UnibillState.
namespace Unibill
{
	public enum UnibillState
	{
		SUCCESS,
		CRITICAL_ERROR
	}
}
