/*
 * Static registry and loader for the game's scenes. Controllers register through LinkSceneControl,
 * and each scene's progress is kept as a TTSceneState that queries compare by integer value.
 * LoadScene first deinitialises the controller of the current non-additive scene and marks the
 * target SceneLoaded. It then loads Core and Control additively and any other scene as a
 * replacement, or asynchronously through SceneLoadingControl. VisitBuddy and GoHome show the
 * splash and reload MainMenu with isVisitingBuddy set to match.
 */
using System;
using System.Collections.Generic;
using BVModels;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControl : MonoSingletonNoCreate<SceneControl>
{
    /// <summary>
    /// Holds the last scene loaded non-additively; its controller is the one that gets DeInitScene
    /// at the next LoadScene.
    /// </summary>
    private static TTScene _currNonAdditiveScene = TTScene.Invalid;
    private static bool _isOnIOSDevice = false;
    private static int _sessionId = 0;

    private static bool _isFirstLaunchOfTT = false;

    // the scene to be initialized first
    public static TTScene launchScene = TTScene.Invalid;

    // used to skip initial calls to context requests in SwitchFeatureContext
    // (the actual request will be called explicitly on main scene load).
    public static bool onConflictScreen = false;

    public static bool gameFullyLoaded = false;

    /// <summary>
    /// Both dictionaries are static, so states and controller links outlive scene loads, and a
    /// scene that registers again overwrites its entry.
    /// </summary>
    private static Dictionary<TTScene, TTSceneState> _sceneStates = new Dictionary<TTScene, TTSceneState>();
    private static Dictionary<TTScene, BaseSceneControl> _sceneControls = new Dictionary<TTScene, BaseSceneControl>();

    // Control scene
    public static bool isGoingToMainMenuToSwitchUsers = false;

    // Main (Game) scene
    public static bool isVisitingBuddy;
    public static bool reloadingToLoadStateFromServer;
    public static bool hadConflictAndChoseServerState = false;



    public static bool isOniOSDevice { get { return _isOnIOSDevice; } }
    public static int sessionId { get { return _sessionId; } }
    public static bool isFirstLaunchOfTT { get { return _isFirstLaunchOfTT; } }


    private void Start ()
    {
    }



    public static void VisitBuddy(SocialAccount buddy)
    {
        MonoSingletonNoCreate<SplashScreen>.instance.Show(false);

        // force flush state on return to main (target user. here player==me) scene. 
        MonoSingleton<DataStateControl>.instance.flushLatestSaveStates(true, false);

        UserControl.socialAccountOfPlayerBeingVisited = buddy;
        UserControl.bvIdOfUserWhoIsVisitingBuddy = UserControl.bvIdOfCurrentPlayer;

        // isVisitingBuddy is set after LoadScene, so any DeInitScene run inside LoadScene still
        // sees the previous value.
        LoadScene(TTScene.MainMenu);
        isVisitingBuddy = true;
    }

    public static void GoHome()
    {
        MonoSingletonNoCreate<SplashScreen>.instance.Show(false);

        UserControl.socialAccountOfPlayerBeingVisited = new SocialAccount();

        LoadScene(TTScene.MainMenu);
        // Same ordering: a Main controller deinitialised inside LoadScene still sees true here and
        // skips its flush.
        isVisitingBuddy = false;
    }

    public static void SetSceneState(TTScene scene, TTSceneState state)
    {
        if (!_sceneStates.ContainsKey(scene))
        {
            _sceneStates.Add(scene, state);
        }
        else
        {
            _sceneStates[scene] = state;
        }
    }

    public static void LoadScene(TTScene scene, bool forceNotAdditive = false, bool async = false)
    {
        // Unload scene content before loading anew.
        if (_currNonAdditiveScene != TTScene.Invalid)
        {
            BaseSceneControl sceneControl = GetSceneControl(_currNonAdditiveScene);

            if (sceneControl != null)
            {
                sceneControl.DeInitScene();
            }
        }

        string sceneName = GetSceneName(scene);
        // forceNotAdditive overrides IsSceneAdditive. For example, IntroSceneControl loads Control
        // with true, so Control replaces the intro instead of being added on top.
        bool isAdditive = forceNotAdditive == true ? false : IsSceneAdditive(scene);
        // The state is written before the load runs, so HasSceneLoaded turns true at once and
        // whatever state the scene had before is overwritten.
        SetSceneState(scene, TTSceneState.SceneLoaded);

        // The async path ignores isAdditive and always records the scene as the current
        // non-additive one, because SceneLoadingControl loads it as a single scene.
        if (async)
        {
            MonoSingletonNoCreate<SceneLoadingControl>.instance.LoadSceneAsync(sceneName);
            _currNonAdditiveScene = scene;
        }
        else
        {
            if (isAdditive)
            {
                Handheld.ClearShaderCache();
                SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
            }
            else
            {
                Handheld.ClearShaderCache();
                SceneManager.LoadScene(sceneName);
                _currNonAdditiveScene = scene;
            }
        }
    }

    public static bool HasSceneLoaded(TTScene scene)
    {
        return IsSceneStateMetOrExceeded(scene, TTSceneState.SceneLoaded);
    }

    public static bool HasSceneInitStarted(TTScene scene)
    {
        return IsSceneStateMetOrExceeded(scene, TTSceneState.InitStarted);
    }

    public static bool HasSceneInitFinished(TTScene scene)
    {
        return IsSceneStateMetOrExceeded(scene, TTSceneState.InitFinished);
    }

    private static bool IsSceneStateMetOrExceeded(TTScene scene, TTSceneState state)
    {
        // A scene that has never been set fails every query. Otherwise a stored state passes any
        // query for a state whose integer value is lower or equal.
        return _sceneStates.ContainsKey(scene) && (int)_sceneStates[scene] >= (int)state;
    }

    public static void LinkSceneControl(TTScene scene, BaseSceneControl sceneControl)
    {
        if (!_sceneControls.ContainsKey(scene))
        {
            _sceneControls.Add(scene, sceneControl);
        }
        else
        {
            _sceneControls[scene] = sceneControl;
        }
    }

    public static BaseSceneControl GetSceneControl(TTScene scene)
    {
        if (_sceneControls.ContainsKey(scene))
        {
            return _sceneControls[scene];
        }

        return null;
    }

    public static bool IsSceneAdditive(TTScene scene)
    {
        if (scene == TTScene.Core || scene == TTScene.Control)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only MainMenu and Main are reset to None, so state checks and LoadDependencies treat them as
    /// needing load and init again. Every other scene keeps its last state.
    /// </summary>
    public static void SetSceneAsDestroyed(TTScene scene)
    {
        // Called from OnDestroy in BaseSceneControl
        switch (scene)
        {
            case TTScene.MainMenu:
            case TTScene.Main:
                SetSceneState(scene, TTSceneState.None);
                break;
        }
    }

    /// <summary>
    /// The returned names are what SceneManager loads, and any unlisted value yields Invalid_Scene.
    /// </summary>
    public static string GetSceneName(TTScene scene)
    {
        switch (scene)
        {
            case TTScene.InitIntro:
                return "0_InitIntro";
            case TTScene.Intro:
                return "1_Intro";
            case TTScene.Control:
                return "2_Control";
            case TTScene.Core:
                return "3_Core";

            case TTScene.MainMenu:
                return "4_MainMenu";
            case TTScene.Main:
                return "5_Main";

            default:
                return "Invalid_Scene";
        }
    }

    /// <summary>
    /// Each check compares the exact runtime type, so a subclass of one of these controllers maps
    /// to Invalid.
    /// </summary>
    public static TTScene GetTTScene(Type type)
    {
        TTScene scene = TTScene.Invalid;

        if (type == typeof(InitIntroSceneControl))
        {
            scene = TTScene.InitIntro;
        }

        if (type == typeof(IntroSceneControl))
        {
            scene = TTScene.Intro;
        }

        if (type == typeof(ControlSceneControl))
        {
            scene = TTScene.Control;
        }

        if (type == typeof(CoreSceneControl))
        {
            scene = TTScene.Core;
        }

        if (type == typeof(MainMenuSceneControl))
        {
            scene = TTScene.MainMenu;
        }

        if (type == typeof(MainSceneControl))
        {
            scene = TTScene.Main;
        }

        return scene;
    }

    public static void GenerateSessionId()
    {
        _sessionId = UnityEngine.Random.Range(0, int.MaxValue);
    }

}
