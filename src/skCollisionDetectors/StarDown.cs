/*
 * Declares a memberless class in the skCollisionDetectors namespace.
 */
namespace skCollisionDetectors
{
	public class StarDown
	{
	}
}
