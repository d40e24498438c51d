/// <summary>
/// Stages of a scene, in order: later stages have larger values.
/// </summary>
public enum TTSceneState
{
	None,
	SceneLoaded,
	InitStarted,
	InitFinished
}
