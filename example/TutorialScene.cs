// The tutorial scene (Define_Stage row 0): the stage's objects and player without its enemies; the
// TutorialManager at a root (it keeps itself across the load into GameMain) with the helper message, the
// helper objects (a tap on one that waits for it calls Done), the spawn zone, the scroll's drop point and
// the main menu's touch blocker; along the player's way ahead (+z) the zones that start steps 4, 7 and 11
// and spawn the tutorial's zombies, the two walls it opens, and "Blood" where the first zombie eats.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterTutorial() { Engine.RegisterScene("Tutorial", Tutorial); }

	/// <summary>The helper objects (helperObject.obj) whose step a tap ends; the others only point.</summary>
	static readonly int[] TutorialTaps = { 1, 2, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21, 22, 24, 25, 26 };

	public static void Tutorial()
	{
		StageObjects(false);
		TutorialManager tm = Obj<TutorialManager>("_TutorialManager");
		tm.helperMessage = Obj<HelperMessage>("HelperMessage", tm.transform);
		tm.helperMessage.obj = Off(Obj("Message", tm.helperMessage.transform));
		tm.helperMessage.message = Obj<UILabel>("Label", tm.helperMessage.obj.transform).gameObject.AddComponent<UILocalize>();
		tm.helperObject = Obj<HelperObject>("HelperObject", tm.transform);
		tm.helperObject.root = Off(tm.helperObject.gameObject);
		tm.helperObject.obj = new GameObject[27];
		for (int i = 0; i < 27; i++)
		{
			string name = "Helper_" + i;
			GameObject helper = tm.helperObject.obj[i] = Off(Array.IndexOf(TutorialTaps, i) >= 0 ? Button(name, tm.helperObject.transform, tm, "Done").gameObject : Obj(name, tm.helperObject.transform));
			helper.AddComponent<UISprite>().spriteName = "Tutorial_Hand";
		}
		tm.mainNoTouchCollider = Obj("MainNoTouchCollider", tm.transform);

		// the first zombie, eating; step 4 on the way to it; the wall opened once it is dead
		Spawn(6, 1, null, 20, 0).actionMode = true;
		Point<Transform>("Blood", 0, 19);
		Zone<TutorialSender>("TutorialSender", 14).showIdx = 4;
		tm.colliderWall[0] = Wall(24);
		// two zombies coming, step 7, then step 11 further on
		Spawn(28, 1, null, 40, -1, 1);
		Zone<TutorialSender>("TutorialSender", 30).showIdx = 7;
		Zone<TutorialSender>("TutorialSender", 36).showIdx = 11;
		// the wave: the spawn zone turned on at step 15 over where the player stands; the scroll, the last wall
		tm.spawnZone = Obj("SpawnZone");
		Spawn(44, 24, tm.spawnZone.transform, 48, -3.5f, -2.5f, -1.5f, -0.5f, 0.5f, 1.5f, 2.5f, 3.5f);
		tm.dropItemPos = Point<Transform>("DropItemPos", 0, 46);
		tm.dropItemPos.position += Vector3.up * 0.5f;
		tm.colliderWall[1] = Wall(54);
	}

	/// <summary>A trigger across the way at z, depth deep, that the player's body sets off.</summary>
	static T Zone<T>(string name, float z, float depth = 1, Transform parent = null) where T : Component
	{
		T zone = Point<T>(name, 0, z, parent);
		zone.gameObject.layer = IgnoreRaycast;
		BoxCollider box = zone.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(20, 4, depth);
		return zone;
	}

	/// <summary>A TutorialSpawn zone at z whose points stand at pointZ, one at each x.</summary>
	static TutorialSpawn Spawn(float z, float depth, Transform parent, float pointZ, params float[] xs)
	{
		TutorialSpawn spawn = Zone<TutorialSpawn>("TutorialSpawn", z, depth, parent);
		spawn.point = Array.ConvertAll(xs, x => Point<Transform>("SpawnPoint", x, pointZ, spawn.transform));
		return spawn;
	}

	static GameObject Wall(float z)
	{
		BoxCollider wall = Point<BoxCollider>("ColliderWall", 0, z);
		wall.size = new Vector3(20, 4, 1);
		return wall.gameObject;
	}
}
