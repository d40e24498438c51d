/*
 * Declares an empty class within the skCollisionDetectors namespace.
 */
namespace skCollisionDetectors
{
	public class SocialTTDeviceIdentity
	{
	}
}
