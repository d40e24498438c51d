/// <summary>
/// States a dance floor can be in: idle, or breeding.
/// </summary>
public enum DanceFloorStateEnum
{
	Idle,
	Breeding
}
