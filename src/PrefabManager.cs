using UnityEngine;

/// <summary>
/// Makes objects from the prefabs under Resources; an id "Group:Name" is the prefab Group/Name.
/// </summary>
public class PrefabManager : MonoSingleton<PrefabManager>
{
	public GameObject GetPrefabWithID(string inID)
	{
		GameObject prefab = (GameObject)Resources.Load(inID.Replace(':', '/'));
		if (prefab == null)
		{
			Debug.LogError("Prefab " + inID + " not found");
			return null;
		}
		return (GameObject)Object.Instantiate(prefab);
	}
}
