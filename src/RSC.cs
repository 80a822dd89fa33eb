/*
 * Static name-keyed prefab cache filled from Resources folders. Load stores prefabs for Get and
 * Instance, and LoadPhotonNetWork fills Photon's own prefab cache instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class RSC : MonoBehaviour 
{
	static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	
	public static void Load(string subfolder)
	{
		GameObject[] objs = Resources.LoadAll<GameObject>(subfolder);
		
		for(int i = 0; i < objs.Length; ++i)
		{
			// Keys are prefab names; a later folder with the same name overwrites the earlier
			// entry.
			cache[objs[i].name] = objs[i];
		}
	}

	public static void LoadPhotonNetWork(string subfolder)
	{
		GameObject[] objs = Resources.LoadAll<GameObject>(subfolder);
		
		for(int i = 0; i < objs.Length; ++i)
		{
			PhotonNetwork.PrefabCache[objs[i].name] = objs[i];
		}
	}
	
	public static GameObject Get(string key)
	{
		// Throws KeyNotFoundException if the name was never loaded.
		return cache[key];
	}
	
	public static GameObject Instance(string key)
	{
		return Instantiate(cache[key]);
	}
}
