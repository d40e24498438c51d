/*
 * Declares an empty class, holding no data, in skCollisionDetectors.
 */
namespace skCollisionDetectors
{
	public class StarUp
	{
	}
}
