// Stand-in of the Unibill in-app purchase plug-in: UnibillError.
namespace Unibill
{
	public class UnibillError
	{
	}
}
