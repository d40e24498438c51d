namespace skCollisionDetectors
{
	public class SocialTTIdentity
	{
	}
}
