using UnityEngine;

/// <summary>
/// The state a bunny (or the tutorial) is in, by name.
/// </summary>
public class SimpleStateMachine : MonoBehaviour
{
	public string currentStateName = string.Empty;

	/// <summary>
	/// Leaves the current state without entering another.
	/// </summary>
	public void ForceExitCurrentState()
	{
		currentStateName = string.Empty;
	}
}
