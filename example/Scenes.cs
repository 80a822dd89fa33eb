// The scenes and prefabs of the game as the editor would hold them, built in plain code: only the objects
// and field values that the scripts look up or bind, named as the scripts find them.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Boot", Boot);
		Engine.RegisterScene("LoadScene", LoadScene);
		RegisterMenu();
		RegisterShop();
		RegisterStage();
		RegisterMonsters();
		RegisterOnline();
		RegisterTutorial();
	}

	// Each area registers its scenes and prefabs in its own file.
	static partial void RegisterMenu();
	static partial void RegisterShop();
	static partial void RegisterStage();
	static partial void RegisterMonsters();
	static partial void RegisterOnline();
	static partial void RegisterTutorial();

	// ---------------------------------------------------------------- helpers
	public static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Obj<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static AudioClip Clip(string name) { return new AudioClip { name = name, length = 120 }; }

	/// <summary>A call of method on target; each arg is an object passed as it is, (object, "member") read
	/// when it runs, or a plain value.</summary>
	public static EventDelegate Ev(MonoBehaviour target, string method, params object[] args)
	{
		EventDelegate ev = new EventDelegate(target, method);
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] is (UnityEngine.Object o, string member)) { ev.parameters[i].obj = o; ev.parameters[i].field = member; }
			else if (args[i] is UnityEngine.Object) ev.parameters[i].obj = (UnityEngine.Object)args[i];
			else ev.parameters[i].value = args[i];
		}
		return ev;
	}

	/// <summary>A button whose click calls method on target with args (as Ev), or nothing without a target.</summary>
	public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, params object[] args)
	{
		UIButton b = Obj<UIButton>(name, parent);
		if (target != null) b.onClick.Add(Ev(target, method, args));
		return b;
	}

	// ---------------------------------------------------------------- Boot
	public static void Boot()
	{
		GameObject manager = Obj("manager");
		DBTableManager dbt = manager.AddComponent<DBTableManager>();
		DataManager dm = manager.AddComponent<DataManager>();
		dm.maxRank = MaxRank;
		dm.appVersion = Application.version;
		BGMManager bgm = manager.AddComponent<BGMManager>();
		bgm.audio = manager.AddComponent<AudioSource>();
		bgm.BGM_GameMain = Clip("BGM_GameMain");
		bgm.BGM_Tutorial = Clip("BGM_Tutorial");
		bgm.BGM_InGame = new AudioClip[8];
		for (int i = 0; i < 8; i++) bgm.BGM_InGame[i] = Clip("BGM_InGame_" + i);
		bgm.BGM_Multi = new[] { Clip("BGM_Multi_0"), Clip("BGM_Multi_1"), Clip("BGM_Multi_2"), Clip("BGM_Multi_3") };
		manager.AddComponent<AntiCheatManager>();
		manager.AddComponent<AndroidKeyManager>();

		Obj<SimpleInitialize>("SimpleInitialize").manager = manager;
	}

	/// <summary>The highest rank of Ref_RankTable (DataManager.maxRank is set in the boot scene).</summary>
	public const int MaxRank = 10;

	// ---------------------------------------------------------------- LoadScene
	public static void LoadScene()
	{
		GameObject root = Obj("UI Root");
		SimpleLoader loader = Obj<SimpleLoader>("SimpleLoader", root.transform);
		loader.loadingTexture = Obj<UITexture>("Texture_Loading", root.transform);
		GameObject tip = Obj("Label_Tip", root.transform);
		tip.AddComponent<UILabel>();
		loader.tip = tip.AddComponent<UILocalize>();
	}
}
