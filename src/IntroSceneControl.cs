/*
 * Controller for the intro scene, which reports InitFinished immediately. Its Update waits one
 * second and then plays the intro sequence. After that it leaves for the Control scene on a touch
 * or mouse click, or once the sequence is no longer playing.
 */
using UnityEngine;

public class IntroSceneControl : BaseSceneControl
{
    public USSequencer sequenceIntro;
    public Camera cameraSkip;

    protected override void Start ()
    {
        base.Start();
        InitScene();
    }

    public override void InitScene()
    {
        base.InitScene();
        SceneControl.SetSceneState(_scene, TTSceneState.InitFinished);
    }

    private bool _introStarted;
    private float _currentTime;
    private void Update()
    {
        if (!_introStarted)
        {
            _currentTime += Time.deltaTime;

            if (_currentTime >= 1f)
            {
                if (sequenceIntro != null)
                {
                    sequenceIntro.Play();
                    _introStarted = true;
                }
            }
        }
        else
        {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                Debug.Log("Skip Intro");
                LoadControlScene();
            }

            if (!sequenceIntro.IsPlaying)
            {
                LoadControlScene();
            }
        }
    }

    /// <summary>
    /// Sets HasSeenIntro so later launches go straight to Control. Control is then loaded
    /// non-additively, replacing this scene even though IsSceneAdditive would add it.
    /// </summary>
    private void LoadControlScene()
    {
        if (!PlayerPrefs.HasKey("HasSeenIntro"))
        {
            PlayerPrefs.SetInt("HasSeenIntro", 1);
        }

        SceneControl.LoadScene(TTScene.Control, true);
    }
}
