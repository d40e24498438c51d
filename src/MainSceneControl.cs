/*
 * Controller for the main game scene. InitScene runs the base init and hands InitControl the
 * OnMainLoaded callback, which marks the scene InitFinished. SceneControl.LoadScene calls
 * DeInitScene while this is the current non-additive scene. DeInitScene flushes save state when
 * appropriate, clears user data and resets or deinitialises the listed managers.
 */
using BVModels;
using UnityEngine;

public class MainSceneControl : BaseSceneControl
{

    protected override void Start ()
    {
        base.Start();
        InitScene();
    }

    public override void InitScene()
    {
        base.InitScene();

        MonoSingleton<InitControl>.instance.Initialize(OnMainLoaded);
    }

    public override void DeInitScene()
    {
        base.DeInitScene();

        // force flush if leaving main scene
        if (!SceneControl.isVisitingBuddy && !SceneControl.reloadingToLoadStateFromServer)
        {
            MonoSingleton<DataStateControl>.instance.flushLatestSaveStates(true, true);
        }

        // reset user data on home scene change (Main scene unloaded).
        UserControl.ClearAllUserData();

        SceneControl.gameFullyLoaded = false;
        MonoSingletonNoCreate<NetworkControl>.instance.Reset();
        MonoSingletonNoCreate<GiftingControl>.instance.Reset();
        MonoSingletonNoCreate<ServerMessagesControl>.instance.Reset();
        MonoSingletonNoCreate<AudioManager>.instance.DeInit();
        MonoSingleton<SequentialPopupManager>.instance.DeInit();
        HUDManager.instance.DeInit();
        MonoSingletonNoCreate<IntervalControl>.instance.DeInit();
    }

    private void OnMainLoaded()
    {
        SceneControl.SetSceneState(_scene, TTSceneState.InitFinished);
    }

}
