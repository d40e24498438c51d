/// <summary>
/// The Control scene: brings up the Core scene, then shows the splash and opens the main menu.
/// </summary>
public class ControlSceneControl : BaseSceneControl
{
	protected override void Start()
	{
		_dependencies = new TTScene[] { TTScene.Core };
		base.Start();
		InitScene();
	}

	public override void InitScene()
	{
		base.InitScene();
		StartCoroutine(LoadDependencies());
	}

	protected override void OnDependenciesLoaded()
	{
		SceneControl.SetSceneState(_scene, TTSceneState.InitFinished);
		MonoSingletonNoCreate<SplashScreen>.instance.Show(true);
		SceneControl.LoadScene(TTScene.MainMenu);
	}
}
