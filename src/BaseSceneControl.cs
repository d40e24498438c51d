/*
 * Base for the per-scene controllers. On Start each controller maps its concrete type to a
 * TTScene, registers itself with SceneControl and becomes launchScene if none is set yet.
 * InitScene marks the scene InitStarted and initialises the listed singletons, and each subclass
 * decides when to report InitFinished. LoadDependencies is a coroutine that walks _dependencies in
 * order, loading and initialising each one, and then calls OnDependenciesLoaded. OnDestroy passes
 * the scene to SceneControl so its state can be reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseSceneControl : MonoBehaviour
{
    protected TTScene _scene;

    protected TTScene[] _dependencies;

    public List<MonoSingletonNoCreateMB> monoSingletonInitList;

    protected virtual void Start ()
    {
        _scene = SceneControl.GetTTScene(GetType());
        SceneControl.LinkSceneControl(_scene, this);

        // The first controller whose Start runs becomes the launch scene, and later scenes leave
        // it as it is.
        if (SceneControl.launchScene == TTScene.Invalid)
        {
            SceneControl.launchScene = _scene;
        }
    }

    public virtual void InitScene()
    {
        SceneControl.SetSceneState(_scene, TTSceneState.InitStarted);
        
        // Null entries are skipped, but the list itself has to be assigned or reading Count
        // throws.
        for (int i = 0; i < monoSingletonInitList.Count; i++)
        {
            if (monoSingletonInitList[i] != null)
            {
                monoSingletonInitList[i].InitSingleton();
            }
        }
    }

    public virtual void DeInitScene()
    {

    }

    protected virtual void OnDependenciesLoaded()
    {
    }
    
    protected IEnumerator LoadDependencies()
    {
        // Load all dependencies in specific order and wait for them to be loaded
        // before resuming this scene's Init
        if (_dependencies != null && _dependencies.Length > 0)
        {
            int i = 0;
            while (i < _dependencies.Length)
            {
                TTScene dependency = _dependencies[i];

                if (dependency != TTScene.Invalid)
                {
                    if (!SceneControl.HasSceneLoaded(dependency))
                    {
                        SceneControl.LoadScene(dependency);
                    }

                    if (!SceneControl.HasSceneInitStarted(dependency) && SceneControl.GetSceneControl(dependency) != null)
                    {
                        SceneControl.GetSceneControl(dependency).InitScene();
                    }

                    // The index advances only once the dependency reports InitFinished, so the
                    // same dependency is checked again once per frame until it does. Invalid
                    // entries are skipped without waiting a frame.
                    if (SceneControl.HasSceneInitFinished(dependency))
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                    continue;
                }

                yield return new WaitForEndOfFrame();
            }
        }

        OnDependenciesLoaded();
    }

    private void OnDestroy() 
    {
        SceneControl.SetSceneAsDestroyed(_scene);    
    }
}
