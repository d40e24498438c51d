/*
 * Controller for the Core scene. InitScene runs the base init, builds the splash screen,
 * re-evaluates the connection, keeps this object across scene loads and then reports InitFinished
 * to SceneControl.
 */
using UnityEngine;

public class CoreSceneControl : BaseSceneControl
{
    protected override void Start ()
    {
        base.Start();
    }

	public override void InitScene()
	{
        base.InitScene();
        SetupSplashScreen ();
        InternetConnectionControl.reevaluateConnection(true);
        DontDestroyOnLoad(this);
        SceneControl.SetSceneState(_scene, TTSceneState.InitFinished);
	}

    public void SetupSplashScreen()
    {
        GameObject newObject;  

        // A quality level at or below low loads the lighter SplashScreen_LQ prefab. The splash is
        // parented here, moved to a fixed position and hidden, and it is shown only when Core was
        // the launch scene.
        if((int)MonoSingletonNoCreate<PlatformManager>.instance.qualityLevel <= (int)PlatformManager.PlatformQualityLevel.low)
        {
            newObject = (GameObject)Instantiate (Resources.Load ("SplashScreen_LQ"));
        }
        else
        {
            newObject = (GameObject)Instantiate (Resources.Load ("SplashScreen"));
        }

        newObject.transform.parent = this.transform;
        newObject.transform.position = new Vector3(1000,0,100);
        newObject.GetComponent<SplashScreen>().Awake ();
        newObject.GetComponent<SplashScreen>().Hide (false);

        if (SceneControl.launchScene == TTScene.Core)
        {
            MonoSingletonNoCreate<SplashScreen>.instance.Show(true);
        }
    }
}
