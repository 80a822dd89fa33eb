/*
 * Boot entry point. It sets the frame rate and keeps the screen awake, then initializes data
 * managers and warms the RSC prefab cache from every resource folder before starting main BGM. It
 * then picks the next scene from DataManager.startMode and loads the shared loading scene.
 * SimpleLoader reads nextScene from DataManager there to decide what follows.
 */
using UnityEngine;

public class SimpleInitialize : MonoBehaviour 
{
	public GameObject manager;
	
	private void Start()
	{
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Must run before startMode is read, because DataManager.Initialize happens inside.
		Initialize();
		
		string nextScene = string.Empty;

		if(Singleton<DataManager>.Instance.startMode)
		{
			Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Tutorial);
			// Offline mode lets the tutorial create a local room without a server connection.
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("OfflineMode");
			nextScene = "StartMode";
		}
		else nextScene = "BootMode";
		
		// Read by SimpleLoader after "LoadScene" opens.
		Singleton<DataManager>.Instance.nextScene = nextScene;
		Application.LoadLevel("LoadScene");
	}

	void Initialize()
	{
		if(manager)
		{
			// Keeps the manager object alive across the scene loads that follow.
			DontDestroyOnLoad(manager);
		}
		
		// Table data is initialized before DataManager, which comes next.
		Singleton<DBTableManager>.Instance.Initialize();
		Singleton<DataManager>.Instance.Initialize();
		
		RSC.Load("Weapon_FPS/Primary");
		RSC.Load("Weapon_FPS/Secondary");
		RSC.Load("Weapon_FPS/Melee");
		RSC.Load("Weapon_FPS/Consume");

		RSC.Load("Weapon/Primary");
		RSC.Load("Weapon/Secondary");
		RSC.Load("Weapon/Melee");
		RSC.Load("Weapon/Consume");

		RSC.Load("Defense/Head");
		RSC.Load("Defense/Face");
		RSC.Load("Defense/Back");
		RSC.Load("Defense/Foot");
		
		RSC.Load("Consume/Bomb");
		RSC.Load("Consume/Medical");
		
		RSC.Load("HitEffect/Gun");
		RSC.Load("HitEffect/Melee");
		RSC.Load("HitEffect/Shield");

		RSC.Load("DropItem");
        RSC.Load("FieldItem");

		Singleton<BGMManager>.Instance.Play(Singleton<BGMManager>.Instance.BGM_GameMain);
		Singleton<BGMManager>.Instance.FadeIn();
	}
}
