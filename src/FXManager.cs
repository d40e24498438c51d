/*
 * Keeps a registry of named particle effect prefabs and spawns timed copies of them. The
 * inspector-filled fxList is indexed by name into fxDict on Start, so lookups before Start find
 * nothing. CreateDroppedEffect instantiates a prefab at a given position under this manager and
 * tints it if its entry asks for that. It then starts a coroutine that turns emission on after a
 * delay, off after the emit time, and destroys the object after the destroy time. Emission and
 * colour changes are applied recursively to every ParticleSystem in the spawned hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//=======================================================

[System.Serializable]
public class FXEffectItem 
{
	public string name = string.Empty;
	public GameObject particleSystemPrefab = null;
	public bool colorize = false;
	public Color colorizeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
}

//=======================================================

[System.Serializable]
public class FXManager : MonoSingleton<FXManager> 
{
	public List<FXEffectItem> fxList = new List<FXEffectItem>();
	private Dictionary<string, FXEffectItem> fxDict = new Dictionary<string, FXEffectItem>();

	//-------------------

	public void Start()
	{
		foreach (FXEffectItem item in fxList) 
		{
			// Dictionary.Add throws on a repeated key, so each name in fxList must be unique.
			fxDict.Add(item.name, item);
		}
	}

	//-------------------

	public FXEffectItem GetFXItemWithName(string inName)
	{
		// Unknown names log an error and return null; both callers in this class check for null
		// and stop.
		if (!fxDict.ContainsKey(inName))
		{
			Debug.LogError("FXItem " + inName +" Not found");
			return null;
		}

		return fxDict[inName];
	}

	//-------------------

	public void SetEffectColor(string inName, Color inColor)
	{
		FXEffectItem item = GetFXItemWithName(inName);

		if (item == null)
		{
			Debug.LogError("FXItem " + inName +" Not found during SetEffectColor");
			return;
		}

		// The colour is stored on the shared entry and is read only when an effect is created, so
		// it tints later spawns and leaves existing ones unchanged.
		item.colorizeColor = inColor;
	}

	//-------------------

	public GameObject CreateDroppedEffect(string inName, float inDelayTime, float inEmitTime,  float inDestroyTime, Vector3 inPosition, Quaternion inRotation)
	{
		FXEffectItem item = GetFXItemWithName(inName);

		if (item == null) 
		{
			Debug.LogError("FXItem " + inName +" Not found during CreateDroppedEffect");
			return null;
		}
		
		GameObject go = GameObject.Instantiate(item.particleSystemPrefab) as GameObject;
		go.SetActive (true);
		go.transform.position = inPosition;
		go.transform.rotation = inRotation;
		// The coroutine is started on this manager, so the effect's timeline runs on the manager
		// rather than on the spawned object.
		go.transform.parent = this.transform;

		if (item.colorize)
		{
			SetFXColor(go.transform, item.colorizeColor);
		}

		StartCoroutine(EmitForTimeThenDestroy(go, inDelayTime, inEmitTime, inDestroyTime));
		return go;
	}

	//-------------------

	void SetFXEmissionEnabled ( Transform inTrans, bool inEnabled )
	{
		ParticleSystem particleSystem = inTrans.GetComponent<ParticleSystem> ();
		if (particleSystem != null)
		{
			ParticleSystem.EmissionModule em = particleSystem.emission;
			em.enabled = inEnabled;
		}
		
		// Recurses through all children, so nested particle systems switch together with the root.
		foreach (Transform childTrans in inTrans)
		{
			SetFXEmissionEnabled ( childTrans, inEnabled );
		}
	}

	//-------------------

	void SetFXColor ( Transform inTrans, Color inColor )
	{
		ParticleSystem particleSystem = inTrans.GetComponent<ParticleSystem> ();
		if (particleSystem != null)
		{
			ParticleSystem.MainModule main = particleSystem.main;
			main.startColor = inColor;
		}
		
		foreach (Transform childTrans in inTrans)
		{
			SetFXColor ( childTrans, inColor );
		}
	}


	//-------------------

	public void StopEmitAndDestroyAfterTime (GameObject inObj, float inDestroyTime)
	{
		SetFXEmissionEnabled (inObj.transform, false);
		// Stopping emission first lets particles already emitted live out their time until the
		// delayed Destroy.
		GameObject.Destroy (inObj, inDestroyTime);
	}

	//-------------------

	public IEnumerator EmitForTimeThenDestroy (GameObject inObj, float inDelayTime, float inEmitTime, float inDestroyTime)
	{
		// With delay 0.5, emit 2 and destroy 1, emission turns on at 0.5 s, off at 2.5 s, and the
		// object is destroyed at 3.5 s. An emit time of 0 leaves emission on, and a destroy time
		// of 0 leaves the object alive for the caller to handle.
		yield return new WaitForSeconds (inDelayTime);
		SetFXEmissionEnabled (inObj.transform, true);

		yield return new WaitForSeconds (inEmitTime);
		if (inEmitTime > 0)
		{
			SetFXEmissionEnabled (inObj.transform, false);
		}

		yield return new WaitForSeconds (inDestroyTime);
		if (inDestroyTime > 0)
		{
			GameObject.Destroy (inObj);
		}
	}
}
