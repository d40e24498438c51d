/// <summary>
/// The garden's day and night: timeMultiplier speeds up its clock.
/// </summary>
public class DayCycleManager : MonoSingleton<DayCycleManager>
{
	public float timeMultiplier = 1f;
}
