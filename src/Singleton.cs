using UnityEngine;

/// <summary>
/// Base of the managers placed in a scene. Instance is the component of that type in the loaded
/// scenes, looked up again once the one it held is destroyed by a scene change. It neither creates
/// nor initialises the manager: the scene places it and SimpleInitialize calls Initialize.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}

	public virtual void Initialize()
	{
	}

	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
