// The enemies' side of the stage scenes and their prefabs: each monster under Monster/Episode1, the drops
// (DropItem/), the field item boxes (FieldItem/), the defence object and the escorted NPC with their health
// bars, the boss warnings; in a scene, the spawn points its stage's generation and mission use, and the
// EventGenerators of a generation-1 stage. Blank where they are art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>"Ignore Raycast": trigger zones and pick-ups, which shots pass through.</summary>
	const int IgnoreRaycast = 2;

	/// <summary>The AI of each monster: chase speed, attack range, attack rate, the hit's delay into the swing.</summary>
	static readonly Dictionary<string, float[]> monsterAI = new Dictionary<string, float[]>
	{
		{ "Human", new[] { 1.5f, 2, 1.5f, 0.3f } }, { "Dog", new[] { 3f, 1.5f, 1, 0.2f } },
		{ "Titan", new[] { 1.2f, 2.5f, 2, 0.5f } }, { "Hoover", new[] { 1.5f, 8, 2, 0.3f } },
		{ "Granny", new[] { 2f, 2, 1.5f, 0.3f } }, { "Jamba", new[] { 1.5f, 3, 3, 0.8f } },
	};

	/// <summary>The boss warnings, in the order of the Boss rows of Define_Monster (panelWarning.prefab).</summary>
	static readonly List<GameObject> warnings = new List<GameObject>();

	static partial void RegisterMonsters() { Engine.Build(MonsterPrefabs); }

	static void MonsterPrefabs()
	{
		List<byte> drops = new List<byte>();
		SimpleCSV.Load(Resources.Load<TextAsset>("csv/Define_DropRate"), t =>
		{
			drops.Add(byte.Parse(t[0]));
			GameObject item = Obj(t[4]);
			item.layer = IgnoreRaycast;
			DropItem drop = item.AddComponent<DropItem>();
			drop.itemType = (DropItem.ItemType)byte.Parse(t[1]);
			drop.rigidBody = item.AddComponent<Rigidbody>();
			item.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
			drop.obj = Obj("Model", item.transform);
			drop.audio = item.AddComponent<AudioSource>();
			drop.sound = Sound("GetItem");
			Engine.RegisterPrefab("DropItem/" + t[4], item);
		});
		foreach (FieldItem.ItemType type in new[] { FieldItem.ItemType.BulletBox, FieldItem.ItemType.HealthBox })
		{
			FieldItem box = Obj<FieldItem>(type == FieldItem.ItemType.BulletBox ? "FieldItem_Bulletbox" : "FieldItem_Healthbox");
			box.gameObject.layer = IgnoreRaycast;
			box.itemType = type;
			box.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			box.obj = Obj("Model", box.transform);
			box.audio = box.gameObject.AddComponent<AudioSource>();
			box.sound = Sound("GetBox");
			Engine.RegisterPrefab("FieldItem/" + box.name, box.gameObject);
		}

		warnings.Clear();
		HashSet<string> made = new HashSet<string>();
		SimpleCSV.Load(Resources.Load<TextAsset>("csv/Define_Monster"), t =>
		{
			if (t[2] == "1") warnings.Add(WarningPrefab(t[3]));
			if (made.Add(t[3])) MonsterPrefab(t[3], drops);
		});

		GameObject bar = Obj<HUDHealthBar>("HealthBar").gameObject;
		bar.GetComponent<HUDHealthBar>().healthProgress = bar.AddComponent<UISlider>();
		Engine.RegisterPrefab("UI/HealthBar", bar);
		GameObject defense = Obj("DefenseObject");
		defense.AddComponent<PhotonView>();
		defense.AddComponent<DefenseObject>().healthBar = HealthBar(defense, bar);
		Engine.RegisterPrefab("DefenseObject", defense);
		GameObject npc = Obj("NonPlayer");
		npc.AddComponent<PhotonView>();
		NonPlayerController escort = npc.AddComponent<NonPlayerController>();
		escort.agent = npc.AddComponent<NavMeshAgent>();
		escort.agent.speed = 2;
		escort.anim = Anim(npc, "Run", "Idle");
		escort.healthBar = HealthBar(npc, bar);
		escort.activeDistance = 6;
		Engine.RegisterPrefab("NonPlayer", npc);
	}

	static AudioClip Sound(string name) { AudioClip clip = Clip(name); clip.length = 0.5f; return clip; }

	static HealthBar HealthBar(GameObject go, GameObject prefab)
	{
		HealthBar bar = go.AddComponent<HealthBar>();
		bar.prefab = prefab;
		bar.target = Obj("Top", go.transform).transform;
		bar.target.localPosition = new Vector3(0, 2, 0);
		return bar;
	}

	/// <summary>
	/// A monster of the class named objName: its view, the agent and the AI's values, the clips its code
	/// plays (Human's random variants and Eat too), the hit flash and damage text, its sounds, the loot it
	/// rolls (every Define_DropRate key), Body and Head boxes; Jamba's blast point and JambaCrash effect.
	/// </summary>
	static void MonsterPrefab(string objName, List<byte> drops)
	{
		float[] ai = monsterAI[objName];
		GameObject go = Obj(objName);
		go.AddComponent<PhotonView>();
		Monster m = (Monster)go.AddComponent(typeof(Monster).Assembly.GetType(objName));
		Func<string, object, object> set = (field, value) => { m.GetType().GetField(field).SetValue(m, value); return value; };
		NavMeshAgent agent = (NavMeshAgent)set("agent", go.AddComponent<NavMeshAgent>());
		agent.stoppingDistance = ai[1] - 0.5f;
		Animation anim = (Animation)set("anim", go.AddComponent<Animation>());
		List<string> clips = new List<string> { "Spawn", "Idle", "Walk", "Run", "Attack", "Death", "HeadShot" };
		if (m is Human)
		{
			for (int i = 1; i <= 4; i++) clips.AddRange(new[] { "Walk_00" + i, "Run_00" + i, "Attack_00" + i });
			clips.AddRange(new[] { "Attack_005", "Eat" });
		}
		foreach (string clip in clips)
			anim.AddClip(clip, clip.StartsWith("Attack") ? 1 : 2, clip.StartsWith("Idle") || clip.StartsWith("Walk") || clip.StartsWith("Run") || clip == "Eat");
		m.monsterAnimations = new Monster.MonsterAnimations { spawn = "Spawn", idle = "Idle", walk = "Walk", run = "Run", attack = "Attack", death = "Death", headshot = "HeadShot" };
		((HitInteraction)set("hitInteraction", go.AddComponent<HitInteraction>())).renderers = new Renderer[] { Obj<MeshRenderer>("Model", go.transform) };
		((HitDisplayText)set("hitDisplayText", go.AddComponent<HitDisplayText>())).label = Off(Obj<UILabel>("DamageText", go.transform).gameObject).GetComponent<UILabel>();
		set("patrolStayTime", 2f);
		set("patrolMovementSpeed", 1f);
		set("chaseRange", 15f);
		set("chaseMovementSpeed", ai[0]);
		set("attackRange", ai[1]);
		set("attackRateTime", ai[2]);
		set("attackDelayTime", 0.5f);
		set("attackAnimOffset", ai[3]);
		m.monsterSoundFX.audio = go.AddComponent<AudioSource>();
		m.monsterSoundFX.attack = Sound(objName + "_Attack");
		m.monsterSoundFX.death = Sound(objName + "_Death");
		DropItemList loot = go.AddComponent<DropItemList>();
		loot.target = m;
		loot.dropItems = new List<byte>(drops);
		foreach (string part in new[] { "Body", "Head" })
		{
			BoxCollider box = Obj<BoxCollider>(part, go.transform);
			box.gameObject.tag = part;
			box.center = new Vector3(0, part == "Body" ? 1 : 1.95f, 0);
			box.size = part == "Body" ? new Vector3(0.8f, 1.6f, 0.6f) : new Vector3(0.3f, 0.3f, 0.3f);
		}
		if (m is Hoover) set("shootParticle", Obj<ParticleSystem>("Shoot", go.transform));
		if (m is Jamba)
		{
			Transform hitPoint = (Transform)set("hitPoint", Obj("HitPoint", go.transform).transform);
			hitPoint.localPosition = new Vector3(0, 0, 1.5f);
			JambaCrash crash = Obj<JambaCrash>("JambaCrash");
			crash.explodeEffect = Off(Obj("Explosion", crash.transform));
			crash.audio = crash.gameObject.AddComponent<AudioSource>();
			crash.explosionTransform = crash.transform;
			crash.explosionSound = Sound("JambaCrash");
			set("hitEffect", Engine.RegisterPrefab("Effect/JambaCrash", crash.gameObject));
		}
		Engine.RegisterPrefab("Monster/Episode1/" + objName, go);
	}

	/// <summary>A boss's warning: noise and the boss's picture flickering through their sprites.</summary>
	static GameObject WarningPrefab(string boss)
	{
		WarningUI warning = Obj<WarningUI>("Warning_" + boss);
		warning.noise = Obj<UISprite>("Noise", warning.transform);
		warning.monster = Obj<UISprite>("Monster", warning.transform);
		for (int i = 0; i < 4; i++)
		{
			if (i < 3) warning.spriteNameNoise.Add("Noise_" + i);
			warning.spriteNameMonster.Add("Warning_" + boss + "_" + i);
		}
		return Engine.RegisterPrefab("UI/Warning_" + boss, warning.gameObject);
	}

	/// <summary>
	/// What a stage scene adds for its enemies, by the Define_Stage row that names it. Generation 2: enemy
	/// points ahead of the player, field item points; generation 1: the big boss point and EventGenerators
	/// (a wave at the start, one at each of two gates the player walks through, a bullet box). Defence: three
	/// points for the defence objects; escort: the NPC's point and its path.
	/// </summary>
	static partial void MonsterScene(Transform root, GameManager gm)
	{
		gm.panelWarning.prefab = warnings.ToArray();
		DefineStage stage = null;
		foreach (DefineStage s in DBTableManager.Instance.defineStage.Values) if (s.sceneName == Application.loadedLevelName) { stage = s; break; }
		if (stage == null) return;     // an online map: no enemies
		if (stage.generation == 1)
		{
			Point<SpawnPointBigBoss>("SpawnPointBigBoss", 0, 40);
			Event("Event_Start", EventGenerator.ActionType.EnemySpawn, EventGenerator.ActionMode.Timer, 24, new[] { -1.2f, -0.4f, 0.4f, 1.2f }, 0);
			for (int i = 1; i <= 2; i++)
			{
				BoxCollider gate = Event("Event_Gate" + i, EventGenerator.ActionType.EnemySpawn, EventGenerator.ActionMode.Enter, 8 * i, new[] { -1f, 0, 1 }, 25)
					.gameObject.AddComponent<BoxCollider>();
				gate.isTrigger = true;
				gate.size = new Vector3(20, 4, 1);
			}
			Event("Event_Bulletbox", EventGenerator.ActionType.FieldItem, EventGenerator.ActionMode.Timer, 6, new float[0], 0)
				.actionOption.targets = new[] { Resources.Load<GameObject>("FieldItem/FieldItem_Bulletbox") };
		}
		else
		{
			foreach (float x in new[] { -2f, -0.7f, 0.7f, 2 }) Point<SpawnPointEnemy>("SpawnPointEnemy", x, 40);
			Point<SpawnPointFieldItem>("SpawnPointFieldItem", 0, 6);
			Point<SpawnPointFieldItem>("SpawnPointFieldItem", -5, 6);
		}
		if (stage.missionType == 2)
			foreach (float x in new[] { -4f, 0, 4 }) Point<SpawnPointDefenseObject>("SpawnPointDefenseObject", x, x == 0 ? 12 : 10);
		if (stage.missionType == 3)
		{
			Point<SpawnPointNonPlayer>("SpawnPointNonPlayer", 0, 3);
			TestDrawGizmo path = Obj<TestDrawGizmo>("NonPlayerPath");
			for (int z = 10; z <= 30; z += 10) path.path.Add(Point<Transform>("Node", 0, z, path.transform));
		}
	}

	/// <summary>An object at (x, 0, z) under parent (world position), facing the player's start.</summary>
	static T Point<T>(string name, float x, float z, Transform parent = null) where T : Component
	{
		GameObject go = Obj(name, parent);
		T point = go.GetComponent<T>();
		if (point == null) point = go.AddComponent<T>();
		point.transform.position = new Vector3(x, 0, z);
		point.transform.rotation = Quaternion.Euler(0, 180, 0);
		return point;
	}

	/// <summary>An EventGenerator at z whose children at (x, dz ahead) are the points it spawns at.</summary>
	static EventGenerator Event(string name, EventGenerator.ActionType type, EventGenerator.ActionMode mode, float z, float[] xs, float dz)
	{
		EventGenerator ev = Point<EventGenerator>(name, 0, z);
		ev.gameObject.layer = IgnoreRaycast;
		ev.actionType = type;
		ev.actionMode = mode;
		foreach (float x in xs) Point<Transform>("SpawnPoint", x, z + dz, ev.transform);
		return ev;
	}
}
