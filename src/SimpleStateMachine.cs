using UnityEngine;

/// <summary>
/// The state a bunny (or the tutorial) is in, by name. With no current state, the machine enters
/// the first state of its SimpleState whose enter query passes; each frame it runs the current
/// state and leaves it once its exit query passes.
/// </summary>
public class SimpleStateMachine : MonoBehaviour
{
	public string currentStateName = string.Empty;

	private SimpleState _states;
	private SimpleState.Entry _current;

	private void Start()
	{
		_states = GetComponent<SimpleState>();
		if (_states == null)
			return;
		_states.Init();
		_states.RegisterStates();
	}

	/// <summary>
	/// Enters the state inName, leaving the current one; a name the states do not register is
	/// only recorded (a bunny's moves are run by the bunny).
	/// </summary>
	public void SetState(string inName)
	{
		ForceExitCurrentState();
		currentStateName = inName;
		if (_states != null)
			Enter(_states.states.Find(s => s.name == inName));
	}

	/// <summary>
	/// Leaves the current state without entering another.
	/// </summary>
	public void ForceExitCurrentState()
	{
		if (_current != null && _current.exit != null)
			_current.exit();
		_current = null;
		currentStateName = string.Empty;
	}

	private void Enter(SimpleState.Entry inState)
	{
		_current = inState;
		if (inState == null)
			return;
		currentStateName = inState.name;
		_states.currentStateTime = 0f;
		if (inState.enter != null)
			inState.enter();
	}

	private void Update()
	{
		if (_states == null)
			return;
		if (_current == null)
		{
			if (currentStateName.Length == 0)
				Enter(_states.states.Find(s => s.enterQuery == null || s.enterQuery()));
			return;
		}
		if (_current.update != null)
			_current.update();
		_states.currentStateTime += Time.deltaTime;
		if (_current != null && _current.exitQuery != null && _current.exitQuery())
			ForceExitCurrentState();
	}
}
