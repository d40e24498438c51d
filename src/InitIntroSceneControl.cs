/*
 * Controller for the first scene. On Start it sets localised loading text and initialises itself,
 * reporting InitFinished straight away. Unless the device is below minimum spec, a first run loads
 * the Intro scene after one second. Once the HasSeenIntro preference exists, it goes straight to
 * the Control scene instead.
 */
using UnityEngine;

public class InitIntroSceneControl : BaseSceneControl {

    public TextMesh[] loadings;
    public string[] loadingText;
    /// <summary>
    /// The enum values index into loadingText, so that array needs at least five entries in this
    /// order. Both TextMeshes in loadings receive the same string.
    /// </summary>
    private enum loadingStrings { ENGLISH, FRENCH, GERMAN, SPANISH, PORTUGUESE }
    
    private void SetLoadingText()
    {
        SystemLanguage currentLanguage = Application.systemLanguage;
        // English is set first, so any language not matched below keeps it.
        loadings[0].text = loadings[1].text = loadingText[(int)loadingStrings.ENGLISH]; // default to english

        Debug.Log("Language: " + Application.systemLanguage);
        switch (currentLanguage)
        {
            case SystemLanguage.French:
                loadings[0].text = loadings[1].text = loadingText[(int)loadingStrings.FRENCH]; 
                break;
            case SystemLanguage.German:
                loadings[0].text = loadings[1].text = loadingText[(int)loadingStrings.GERMAN]; 
                break;
            case SystemLanguage.Portuguese:
                loadings[0].text = loadings[1].text = loadingText[(int)loadingStrings.PORTUGUESE]; 
                break;
            case SystemLanguage.Spanish:
                loadings[0].text = loadings[1].text = loadingText[(int)loadingStrings.SPANISH]; 
                break;
            default:
                break;
        }
    }

    protected override void Start()
    {
        base.Start();
        SetLoadingText();

        InitScene();
    }

    public override void InitScene()
    {
        base.InitScene();

        SceneControl.SetSceneState(_scene, TTSceneState.InitFinished);

        if (!PlatformManager.isBelowMinSpec)
        {
            if (!PlayerPrefs.HasKey("HasSeenIntro"))
            {
                Invoke("loadIntro", 1f);
            }
            else
            {
                SceneControl.LoadScene(TTScene.Control);
            }
        }
    }

    public void loadIntro()
    {
        SceneControl.LoadScene(TTScene.Intro);
    }
}
