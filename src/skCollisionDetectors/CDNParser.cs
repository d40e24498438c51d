/*
 * Declares an empty class in the skCollisionDetectors namespace.
 */
namespace skCollisionDetectors
{
	public class CDNParser
	{
	}
}
