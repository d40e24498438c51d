using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SceneLoadingControl : MonoSingletonNoCreate<SceneLoadingControl>
{
    public void LoadSceneAsync(string sceneName, bool updateProgressBar=true)
    {
        StartCoroutine (LoadSceneAsyncRoutine (sceneName, updateProgressBar));
    }

    IEnumerator LoadSceneAsyncRoutine(string sceneName, bool updateProgressBar)
    {
        Handheld.ClearShaderCache();

        // The Application loads the Scene in the background
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        // Wait until the last operation fully loads to return anything
        while (!async.isDone)
        {
            // The bar is only updated while the splash is visible and updateProgressBar is set.
            if (MonoSingletonNoCreate<SplashScreen>.instance.IsShown() && updateProgressBar)
            {
                updateProgress(async.progress);
            }

            // Output the current progress
            yield return async.progress;
        }

        // Unlike the loop, this final update ignores both the splash visibility and the
        // updateProgressBar flag.
        updateProgress(async.progress);
    }

    void updateProgress(float percentage)
    {
        MonoSingletonNoCreate<SplashScreen>.instance.SetProgressBar (percentage);
    }
}
