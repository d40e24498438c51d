/*
 * Declares an empty class, with no members, in skCollisionDetectors.
 */
namespace skCollisionDetectors
{
	public class SocialDeviceIdentity
	{
	}
}
