/*
 * Declares a class with no members in the skCollisionDetectors namespace.
 */
namespace skCollisionDetectors
{
	public class SocialIdentity
	{
	}
}
