/*
 * Runs one play session, either an offline single-player stage or an online Photon room. Awake
 * loads the stage or room settings and builds the spawners. Start spawns the offline player or
 * opens team selection online. Each frame, Update drives the offline state machine or the online
 * respawn countdown, then refreshes mission progress until gameOver is set. Offline,
 * UpdateMissionType sets missionSuccess and State.Over, and the clear or fail coroutine pays the
 * session record into DataManager and saves. Button handlers, option appliers and Photon callbacks
 * all share the panel fields and the player and controller references that SpawnPlayer fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ExitGames.Client.Photon;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Other components reach this scene object through Singleton&lt;GameManager&gt;.Instance, the same
/// accessor SpawnPlayer uses on itself.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	/// <summary>
	/// Panel groups are declared as serializable classes at the bottom of this class and wired in
	/// the Inspector. The handlers below dereference them directly, so each must be assigned.
	/// </summary>
	public PanelMultiPlayTeamSelect panelMultiPlayTeamSelect;
	public PanelMultiPlayLeaderBoard panelMultiPlayLeaderBoard;
	public PanelMultiPlayChat panelMultiPlayChat;
	public PanelMultiPlaySystem panelMultiPlaySystem;
	public PanelMultiPlayMissionTeamMatch panelMultiPlayMissionTeamMatch;
	public PanelMultiPlayDie panelMultiPlayDie;
	public PanelMissionType panelMissionType;
	public PanelUserInfo panelUserInfo;
	public PanelUserControl panelUserControl;
	public PanelUserCrossHair panelUserCrossHair;
	public PanelPause panelPause;
	public PanelOption panelOption;
	public PanelResult panelResult;
	public PanelDesc panelDesc;
	public PanelEffect panelEffect;
	public PanelWarning panelWarning;
	/// <summary>
	/// Filled only by UpdateHealthInfo, from the OnHealth component of the current player.
	/// </summary>
	public UISlider shieldBar;
	public UILabel shieldLabel;
	public UISlider healthBar;
	public UILabel healthLabel;

	/// <summary>
	/// Set by SpawnPlayer on every spawn. When an online round ends, it is removed with
	/// PhotonNetwork.Destroy.
	/// </summary>
	[System.NonSerialized] public GameObject player;
	/// <summary>
	/// FPSController of the spawned player. The Apply* methods, the swap handlers and the ammo
	/// updates all dereference it, so they need SpawnPlayer to have run first.
	/// </summary>
	[System.NonSerialized] public FPSController controller;
	/// <summary>
	/// Only one spawner set exists per stage: InitGameManager creates either monsterGenerator
	/// (generation 1) or monsterSpawner plus fieldItemSpawner (generation 2).
	/// </summary>
	[System.NonSerialized] public MonsterGenerator monsterGenerator;
	[System.NonSerialized] public MonsterSpawner monsterSpawner;
	[System.NonSerialized] public FieldItemSpawner fieldItemSpawner;
	/// <summary>
	/// Cached in Awake and used by the effect coroutines, ShowDescFX and the ad reward callback.
	/// </summary>
	private AudioSource audio;
	public SoundClip soundClip;
	/// <summary>
	/// Taken from the spawned player in SpawnPlayer and read by UpdateHealthInfo.
	/// </summary>
	private OnHealth onHealth;
	/// <summary>
	/// Set true when the pause menu or a result popup opens, and cleared only by Button_Resume.
	/// </summary>
	public bool onPopup;

	/// <summary>
	/// Running tallies for the session. GameClearCoroutine and GameFailedCoroutine add exp, gold,
	/// gem and upgradeScroll to saved data and show the counts on the result panel.
	/// </summary>
	public PlayDataRecord playDataRecord;

	/// <summary>
	/// Looked up by tag only in online mode, and switched back on when the team round ends and the
	/// player object is destroyed.
	/// </summary>
	[System.NonSerialized] public GameObject worldCam;

	/// <summary>
	/// Offline only. Update dispatches on this value each frame. Wait and Idle have no case there,
	/// so a state parked on them does nothing until code elsewhere changes it.
	/// </summary>
	public State state = State.None;

	/// <summary>
	/// Read from room property "gm" in InitMissionType. Only the value 101 is handled, and it
	/// drives the team-match panel and timer.
	/// </summary>
	public int gameMode;
	/// <summary>
	/// Room property "t". UpdateMissionType multiplies it by 60 to get the round length in seconds.
	/// </summary>
	public int gameTime;
	/// <summary>
	/// PhotonNetwork.time when the master client started the round. It is shared through room
	/// property "refTime" so every client counts down from the same moment.
	/// </summary>
	public float refTime;

	/// <summary>
	/// Gets the player transform on every spawn, plus each defense object and the rescue NonPlayer.
	/// This class only adds to it.
	/// </summary>
	public List<Transform> targets = new List<Transform>();

	/// <summary>
	/// Once true, Update returns before UpdateMissionType and the pause button is ignored. It is
	/// set by GameOver, by the end of the team round and by Button_Exit.
	/// </summary>
	public bool gameOver;
	[HideInInspector] public DefineStage defineStage;
	/// <summary>
	/// Guard that limits the big boss to a single spawn. Without it, UpdateMissionType would spawn
	/// a new boss on every frame once the kill count reaches spawnLength.
	/// </summary>
	private bool bigBossSpawn;
	/// <summary>
	/// Filled by SpawnDefenseObject. The Defense mission fails once every entry reports isBroken.
	/// </summary>
	public List<DefenseObject> defenseObject = new List<DefenseObject>();
	public bool missionSuccess;

	/// <summary>
	/// Shared scratch builder. Each user sets Length to 0 right after ToString so the next caller
	/// starts from an empty buffer.
	/// </summary>
	StringBuilder sb = new StringBuilder();

	// -------------------------------------------------------
	private InteractionHitArrow interactionHitArrow;
	/// <summary>
	/// Fetched lazily from the controller on first use, as is interactionHitArrow.
	/// </summary>
	private InteractionHitScreen interactionHitScreen;

	/// <summary>
	/// Respawn delay in seconds. RespawnPlayer copies it into respawnTime, and Update counts that
	/// copy down.
	/// </summary>
	public float respawnTimer = 5;
	private float respawnTime;
	/// <summary>
	/// True while the online respawn countdown runs. It is cleared when the countdown reaches zero
	/// or the round ends.
	/// </summary>
	private bool canRespawn;

	/// <summary>
	/// The player camera, reparented under a PlayerDeathPoint object by CameraActionPlayerDeath.
	/// Update destroys that parent when the respawn countdown finishes.
	/// </summary>
	private Transform orignPlayerCam;

	public void ApplyOptionControlSensitivity()
	{
		// Stored option is scaled by 10 and the sniper value uses 18% of that. For example,
		// sensitivity 0.5 gives 5 for normal aim and 0.9 when scoped.
		float val = Singleton<DataManager>.Instance.gameOption.sensitivity * 10f;
		controller.Sensitivity = val;
		controller.SensitivityNormal = val;
		controller.SensitivitySniper = val * 0.18f;
	}

	public void ApplyOptionControlAutoFire()
	{
		// Does nothing unless a weapon with a crosshair is held. With autoFire on, the manual fire
		// button is hidden.
		if (controller.currentWeapon)
		{
			if (controller.currentWeapon.showCrosshair)
			{
				bool autoFire = Singleton<DataManager>.Instance.gameOption.autoFire;
				panelUserControl.btnFire.gameObject.SetActive(!autoFire);
			}
		}
	}

	public void ApplyOptionControlLeftControl()
	{
		bool leftControl = Singleton<DataManager>.Instance.gameOption.leftControl;
		// The two layouts mirror each other: every button keeps its y and flips the sign of x. The
		// sniper zoom button shares the fire button's spot because UpdateUserControl never shows
		// both.
		if (leftControl == true)
		{
			panelUserControl.btnFire.localPosition = new Vector3(-288, 128, 0f);
			panelUserControl.btnReload.localPosition = new Vector3(-484, 273, 0f);
			panelUserControl.btnJump.localPosition = new Vector3(-491, 70, 0f);
			panelUserControl.btnJoyStick.localPosition = new Vector3(408, 128, 0f);
			panelUserControl.swapConsume[0].button.localPosition = new Vector3(-354, 75, 0f);
			panelUserControl.swapConsume[1].button.localPosition = new Vector3(-495, 106, 0f);
			panelUserControl.btnSniperZoom.localPosition = new Vector3(-288, 128, 0f);
			panelUserControl.btnBurstMode.localPosition = new Vector3(-161, 128, 0f);
			// Hand style must be set before InitControl so the motor rebuilds its controls for the
			// chosen side.
			controller.FPSControl.HandStyle = FPSMotor.HandType.LeftHanded;
			controller.FPSControl.InitControl();
		}
		else
		{
			panelUserControl.btnFire.localPosition = new Vector3(288, 128, 0f);
			panelUserControl.btnReload.localPosition = new Vector3(484, 273, 0f);
			panelUserControl.btnJump.localPosition = new Vector3(491, 70, 0f);
			panelUserControl.btnJoyStick.localPosition = new Vector3(-408, 128, 0f);
			panelUserControl.swapConsume[0].button.localPosition = new Vector3(354, 75, 0f);
			panelUserControl.swapConsume[1].button.localPosition = new Vector3(495, 106, 0f);
			panelUserControl.btnSniperZoom.localPosition = new Vector3(288, 128, 0f);
			panelUserControl.btnBurstMode.localPosition = new Vector3(161, 128, 0f);
			controller.FPSControl.HandStyle = FPSMotor.HandType.RightHanded;
			controller.FPSControl.InitControl();
		}
	}

	public void ApplyOptionControlInvertCam()
	{
		bool invertCam = Singleton<DataManager>.Instance.gameOption.invertCam;
		if (invertCam == true)
		{
			// yDirection -1 flips vertical look, so dragging up looks down.
			controller.FPSControl.yDirection = -1;
		}
		else
		{
			controller.FPSControl.yDirection = 1;
		}
	}
	// -------------------------------------------------------

	void Awake()
	{
		// 접속 정보가 없음
		if (!PhotonNetwork.connected && !PhotonNetwork.offlineMode)
		{
			// 시작 씬으로 이동
			Application.LoadLevel("Multiplay_Lobby");

			// 중단
			return;
		}

		// Cached here so the FX coroutines and the ad callback can use it without repeated
		// lookups.
		audio = GetComponent<AudioSource>();

		// Must run before InitGameManager, because offline it loads defineStage, whose generation
		// field InitGameManager reads.
		InitMissionType();
		InitGameManager();
	}

	public IEnumerator ShowDescFX()
	{
		// Builds a localization key from the mission type byte, for example "MissionType_Desc_"
		// followed by that value.
		sb.Append("MissionType_Desc_");
		sb.Append(defineStage.missionType);
		panelDesc.desc.key = sb.ToString();
		sb.Length = 0;
		// The description tween and start sound play one second after the key is set.
		yield return new WaitForSeconds(1f);
		panelDesc.tween.Play(true);
		audio.PlayOneShot(soundClip.gameStart, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		yield return null;
	}

	public void ShowEffectFX(string name)
	{
		// Dispatches by name to coroutines started by string, so they can also be stopped by name.
		// Names other than these three are ignored.
		if (name == "HeadShot")
		{
			StartCoroutine("FXHeahShot");
		}
		else if (name == "Warning")
		{
			StartCoroutine("FXWarning");
		}
		else if (name == "JambaHowl")
		{
			StartCoroutine("FXJambaHowl");
		}
	}

	private IEnumerator FXHeahShot()
	{
		// The headshot effect starts half a second after the call. The effect panel is switched on
		// if a previous popup left it hidden.
		yield return new WaitForSeconds(0.5f);
		if (panelEffect.panel.activeSelf == false)
		{
			panelEffect.panel.SetActive(true);
		}
		panelEffect.headshot.Play();
		audio.PlayOneShot(soundClip.headShot, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}

	private IEnumerator FXWarning()
	{
		audio.PlayOneShot(soundClip.warning, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		yield return null;
	}

	private IEnumerator FXJambaHowl()
	{
		audio.PlayOneShot(soundClip.jambaHowl, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		yield return null;
	}

	/// <summary>
	/// Start runs after Awake, so defineStage or the room settings are already loaded here.
	/// </summary>
	void Start()
	{
		// 오프라인 모드
		if (PhotonNetwork.offlineMode)
		{
			// 팀선택 초기화
			PhotonNetwork.player.SetTeam(PunTeams.Team.none);

			// 플레이어 생성 
			SpawnPlayer(SpawnPointPlayer.trans.position, SpawnPointPlayer.trans.rotation);

			// The mission description is shown only when DataManager's startMode is false.
			if (Singleton<DataManager>.Instance.startMode == false)
			{
				StartCoroutine("ShowDescFX");
			}
		}

		// 온라인 모드
		else
		{
			// 골드 획득 텍스트 비활성화
			panelUserInfo.labelGetGold.gameObject.SetActive(false);

			// 팀 선택 창 활성화
			panelMultiPlayTeamSelect.panel.SetActive(true);

			// 순위 시스템 초기화
			panelMultiPlayLeaderBoard.leaderBoard.ShowLeaderBoard("GameReady", 1, new Vector3(30,0,0));

			// 채팅 창 활성화
			panelMultiPlayChat.panel.SetActive(true);

			// 시스템 메시지 창 활성화
			panelMultiPlaySystem.panel.SetActive(true);
		}

		// Runs in both modes, so the consumable buttons match the mounted loadout before any
		// player exists.
		InitConsumeInfo();

		// In offline mode, Update picks up Ready on the next frame and calls GameReady. In online
		// mode the value is never read.
		state = State.Ready;
	}

	void Update()
	{
		if (PhotonNetwork.offlineMode)
		{
			// Each handler first sets State.Wait. Because the switch has no case for Wait, a
			// handler runs only once per transition.
			switch (state)
			{
				case State.Ready:
					GameReady();
					break;
				case State.Start:
					GameStart();
					break;
				case State.Over:
					GameOver();
					break;
				case State.Clear:
					GameClear();
					break;
				case State.Failed:
					GameFailed();
					break;
			}
		}
		else
		{
			// cheater 발각
			if (Singleton<AntiCheatManager>.Instance.cheater)
			{
				// When AntiCheatManager flags a cheater, the client leaves the room. OnLeftRoom
				// then sends it to GameMain without saving.
				Debug.Log("Cheater");
				PhotonNetwork.LeaveRoom();
			}

			if (canRespawn)
			{
				// The label is written before the decrement, with two decimals from the "F"
				// format, so it shows the value from the start of the frame.
				panelMultiPlayDie.labelRespawnCounter.text = respawnTime.ToString("F");

				respawnTime -= Time.deltaTime;
				if (respawnTime <= 0)
				{
					// The flag is cleared first so this block, and the spawn below, run exactly
					// once per death.
					canRespawn = false;

					// Destroy PlayerCam.
					Destroy(orignPlayerCam.parent.gameObject);

					// DeathPanel 비활성화
					panelMultiPlayDie.panel.SetActive(false);

					// ControlPanel 활성화
					panelUserControl.panel.SetActive(true);

					// Spawn Player (player 탐색 용도로)
					PunTeams.Team team = PhotonNetwork.player.GetTeam();
					// Random.Range with int arguments excludes the upper bound, so spawnIdx falls
					// in 0 to Length-1. A player whose team is none is not spawned.
					if (team == PunTeams.Team.red)
					{
						SpawnPointRedTeam spawnRed = FindObjectOfType<SpawnPointRedTeam>();
						int spawnIdx = Random.Range(0, spawnRed.trans.Length);
						SpawnPlayer(spawnRed.trans[spawnIdx].position, spawnRed.trans[spawnIdx].rotation);
					}
					else if (team == PunTeams.Team.blue)
					{
						SpawnPointBlueTeam spawnBlue = FindObjectOfType<SpawnPointBlueTeam>();
						int spawnIdx = Random.Range(0, spawnBlue.trans.Length);
						SpawnPlayer(spawnBlue.trans[spawnIdx].position, spawnBlue.trans[spawnIdx].rotation);
					}
				}
			}
		}

		// 게임 오버
		if (gameOver == true)
		{
			// 미션 업데이트 중단
			return;
		}

		// 미션 정보 갱신
		UpdateMissionType();
	}

	/// <summary>
	/// Only online sessions react: sending the app to the background disconnects from Photon, while
	/// offline play just continues when resumed.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			if (PhotonNetwork.offlineMode)
			{
				return;
			}

			// 접속 종료 프로세스 시작
			PhotonNetwork.Disconnect();
		}
	}

	/// <summary>
	/// Defense and Rescue stages place their protected objects before play starts, and Attack needs
	/// no setup. Ends in State.Start so GameStart runs next frame.
	/// </summary>
	void GameReady()
	{
		state = State.Wait;

		// 미션 종류에 따른 맵과 몬스터 조정
		if (defineStage.missionType == (byte)MissionType.Defense)
		{
			SpawnDefenseObject();
		}
		else if (defineStage.missionType == (byte)MissionType.Rescue)
		{
			SpawnNonPlayer();
		}

		state = State.Start;
	}

	void GameStart()
	{
		state = State.Wait;

		// Idle has no case in Update, so the state machine rests here until UpdateMissionType sets
		// State.Over.
		state = State.Idle;
	}

	void GameOver()
	{
		state = State.Wait;

		// Setting gameOver stops UpdateMissionType, so the mission cannot reach Over a second
		// time.
		gameOver = true;

		if (missionSuccess)
		{
			state = State.Clear;
		}
		else
		{
			state = State.Failed;
		}
	}

	void GameClear()
	{
		// Wait keeps Update from starting the coroutine again on the following frames.
		state = State.Wait;
		StartCoroutine("GameClearCoroutine");
	}
	IEnumerator GameClearCoroutine()
	{
		onPopup = true;

		// 팝업 표시
		GetComponent<AudioSource>().PlayOneShot(panelResult.FX_MissionSuccess, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		panelResult.panel.SetActive(true);
		panelResult.missionClear.SetActive(true);
		// The success banner shows for 3 seconds of scaled time. After that the game is frozen,
		// and the rest of the coroutine runs in that same frame.
		yield return new WaitForSeconds(3f);

		// 게임 정지
		Time.timeScale = 0;

		// 리워드 처리
		Singleton<DataManager>.Instance.gameData.userGameData.exp += (int)playDataRecord.exp;
		Singleton<DataManager>.Instance.gameDataACT.gold += playDataRecord.gold;
		Singleton<DataManager>.Instance.gameDataACT.cash += playDataRecord.gem;
		Singleton<DataManager>.Instance.gameDataACT.upgradeScroll += playDataRecord.upgradeScroll;
		// The next stage opens only when the cleared stage is the highest already open, capped at
		// 20. For example, open 5 and clear 5 gives 6, while clearing 20 leaves 20.
		if (Singleton<DataManager>.Instance.gameData.userStageInfo.openStageEpisode1 == defineStage.stageNum)
		{
			if (defineStage.stageNum < 20)
			{
				int openStage = defineStage.stageNum + 1;
				Singleton<DataManager>.Instance.gameData.userStageInfo.openStageEpisode1 = (byte)openStage;
			}
		}
		// The stage bonus depends on difficulty 1, 2 or 3. Any other value adds no bonus and
		// leaves the label untouched.
		if (Singleton<DataManager>.Instance.selectStage.difficult == 1)
		{
			Singleton<DataManager>.Instance.gameDataACT.gold += defineStage.reward1;
			panelResult.getRewardStage.text = defineStage.reward1.ToString();
		}
		else if (Singleton<DataManager>.Instance.selectStage.difficult == 2)
		{
			Singleton<DataManager>.Instance.gameDataACT.gold += defineStage.reward2;
			panelResult.getRewardStage.text = defineStage.reward2.ToString();
		}
		else if (Singleton<DataManager>.Instance.selectStage.difficult == 3)
		{
			Singleton<DataManager>.Instance.gameDataACT.gold += defineStage.reward3;
			panelResult.getRewardStage.text = defineStage.reward3.ToString();
		}
		// Saved only after every reward above has been added.
		Singleton<DataManager>.Instance.SaveData();

		// 불필요 오브젝트 해제
		panelUserControl.panel.SetActive(false);
		controller.enabled = false;

		// panelResult
		panelResult.missionClear.SetActive(false);
		panelResult.getGold.text = playDataRecord.gold.ToString();
		panelResult.getGem.text = playDataRecord.gem.ToString();
		panelResult.getScroll.text = "x" + playDataRecord.upgradeScroll.ToString();
		panelResult.getRewardAds.text = "0";
		panelResult.killCnt.text = playDataRecord.kill.ToString();
		panelResult.headshotCnt.text = playDataRecord.actionHeadShotCnt.ToString();
		// Time since the level loaded, which includes the 3-second banner. For example, 125.7 s
		// gives 2 minutes and 5 seconds, shown as "02:05".
		float gameTime = Time.timeSinceLevelLoad;
		int minutes = Mathf.FloorToInt(gameTime / 60f);
		int seconds = Mathf.FloorToInt(gameTime - minutes * 60);
		string convertTime = string.Format("{0:00}:{1:00}", minutes, seconds);
		panelResult.liveTime.text = convertTime;
		panelResult.getExp.text = playDataRecord.exp.ToString();
		// The free-gem button appears only if an ad is ready right now.
		if (UnityEngine.Advertisements.Advertisement.IsReady())
		{
			panelResult.freeGemButton.SetActive(true);
		}
		else
		{
			panelResult.freeGemButton.SetActive(false);
		}
		panelResult.resultView.SetActive(true);
	}

	void GameFailed()
	{
		state = State.Wait;
		StartCoroutine("GameFailedCoroutine");
	}
	/// <summary>
	/// Mirrors GameClearCoroutine, with no stage unlock and no difficulty bonus. The stage reward
	/// label is forced to "0".
	/// </summary>
	private IEnumerator GameFailedCoroutine()
	{
		onPopup = true;

		// 팝업 표시
		GetComponent<AudioSource>().PlayOneShot(panelResult.FX_MissionFailed, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		panelResult.panel.SetActive(true);
		panelResult.missionFailed.SetActive(true);
		yield return new WaitForSeconds(3f);

		// 게임 정지
		Time.timeScale = 0;

		// 리워드 처리
		Singleton<DataManager>.Instance.gameData.userGameData.exp += (int)playDataRecord.exp;
		Singleton<DataManager>.Instance.gameDataACT.gold += playDataRecord.gold;
		Singleton<DataManager>.Instance.gameDataACT.cash += playDataRecord.gem;
		Singleton<DataManager>.Instance.gameDataACT.upgradeScroll += playDataRecord.upgradeScroll;
		Singleton<DataManager>.Instance.SaveData();

		// 불필요 오브젝트 해제
		panelUserControl.panel.SetActive(false);
		controller.enabled = false;

		// panelResult
		panelResult.missionFailed.SetActive(false);
		panelResult.getGold.text = playDataRecord.gold.ToString();
		panelResult.getGem.text = playDataRecord.gem.ToString();
		panelResult.getScroll.text = "x" + playDataRecord.upgradeScroll.ToString();
		panelResult.getRewardStage.text = "0";
		panelResult.getRewardAds.text = "0";
		panelResult.killCnt.text = playDataRecord.kill.ToString();
		panelResult.headshotCnt.text = playDataRecord.actionHeadShotCnt.ToString();
		float gameTime = Time.timeSinceLevelLoad;
		int minutes = Mathf.FloorToInt(gameTime / 60F);
		int seconds = Mathf.FloorToInt(gameTime - minutes * 60);
		string convertTime = string.Format("{0:00}:{1:00}", minutes, seconds);
		panelResult.liveTime.text = convertTime;
		panelResult.getExp.text = playDataRecord.exp.ToString();
		if (UnityEngine.Advertisements.Advertisement.IsReady())
		{
			panelResult.freeGemButton.SetActive(true);
		}
		else
		{
			panelResult.freeGemButton.SetActive(false);
		}
		panelResult.resultView.SetActive(true);
	}

	public void Show()
	{
		UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
		// Only a fully watched ad grants the gem. The grant adds one cash, saves, hides the button
		// and shows "1" in the ad reward label. A skipped or failed ad is only logged.
		options.resultCallback = result => {
			if (result == UnityEngine.Advertisements.ShowResult.Finished)
			{
				Singleton<DataManager>.Instance.gameDataACT.cash += 1;
				Singleton<DataManager>.Instance.SaveData();
				audio.PlayOneShot(panelResult.FX_FreeGem, Singleton<DataManager>.Instance.gameOption.volumeSFX);
				panelResult.freeGemButton.SetActive(false);
				panelResult.getRewardAds.text = "1";
			}
			else
			{
				Debug.Log("Ads : " + result);
			}
		};
		// A null placement asks the Advertisement API for its default placement.
		UnityEngine.Advertisements.Advertisement.Show(null, options);
	}

	// 사용자 정보 변경[킬데스]
	public void SetCustomPropertiesKDA(string key, PunTeams.Team team = PunTeams.Team.none)
	{
		// kill : 1증가
		if (key == "kill")
		{
			// 내부 변수 업데이트
			int kill = (int)PhotonNetwork.player.customProperties["kill"];
			// Reads this player's synced "kill" value, which must already hold an int (OnLeftRoom
			// resets it to 0), adds one and writes it back. SetCustomProperties then syncs it to
			// the room.
			kill += 1;
			ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable()
			{
				{ "kill", kill }
			};

			// 동기화
			PhotonNetwork.player.SetCustomProperties(hashtable);
		}

		// The killer's team score: the master client alone counts it, for every kill, so two kills at
		// nearly the same moment can't both write the same old total plus one.
		else if (key == "team")
		{
			// Reads the room's current team total, adds one and writes it back. The label is
			// updated locally right away, and other clients pick up the new value through
			// UpdateTeamScore each frame. A team of none changes nothing.
			if (team == PunTeams.Team.red)
			{
				// 내부 변수 업데이트
				int totalScoreRed = (int)PhotonNetwork.room.customProperties["totalScoreRed"];
				totalScoreRed += 1;
				ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable()
				{
					{ "totalScoreRed", totalScoreRed }
				};

				// 동기화
				PhotonNetwork.room.SetCustomProperties(hashtable);

				// UI 갱신
				panelMultiPlayMissionTeamMatch.labelRedTeamScore.text = totalScoreRed.ToString();
			}
			else if (team == PunTeams.Team.blue)
			{
				// 내부 변수 업데이트
				int totalScoreBlue = (int)PhotonNetwork.room.customProperties["totalScoreBlue"];
				totalScoreBlue += 1;
				ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable()
				{
					{ "totalScoreBlue", totalScoreBlue }
				};

				// 동기화
				PhotonNetwork.room.SetCustomProperties(hashtable);

				// UI 갱신
				panelMultiPlayMissionTeamMatch.labelBlueTeamScore.text = totalScoreBlue.ToString();
			}
		}

		// death : 1증가
		else if (key == "death")
		{
			// 내부 변수 업데이트
			int death = (int)PhotonNetwork.player.customProperties["death"];
			// Same read, add one, write pattern as kill, on this player's "death" property.
			death += 1;
			ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable()
			{
				{ "death", death }
			};

			// 동기화
			PhotonNetwork.player.SetCustomProperties(hashtable);
		}
	}

	private void UpdateTeamScore()
	{
		// 룸에 입장하지 않으면 업데이트 X
		if (!PhotonNetwork.inRoom)
		{
			return;
		}

		// 팀 점수 업데이트
		int totalScoreRed = (int)PhotonNetwork.room.customProperties["totalScoreRed"];
		panelMultiPlayMissionTeamMatch.labelRedTeamScore.text = totalScoreRed.ToString();
		int totalScoreBlue = (int)PhotonNetwork.room.customProperties["totalScoreBlue"];
		panelMultiPlayMissionTeamMatch.labelBlueTeamScore.text = totalScoreBlue.ToString();
	}

	private void InitGameManager()
	{
		// Spawners exist only offline. Online, monsters are not generated by this class.
		if (PhotonNetwork.offlineMode)
		{
			// 1세대 몬스터 스포너 생성
			if (defineStage.generation == 1)
			{
				// Created as a child of this object so it is destroyed with the scene manager.
				// MonsterSpawn relies on this generator, so it works only on generation-1 stages.
				GameObject newGO = new GameObject("_MonsterGenerator");
				newGO.transform.parent = transform;
				monsterGenerator = newGO.AddComponent<MonsterGenerator>();
				monsterGenerator.Initialize();
			}

			// 2세대 몬스터 스포너 생성
			// 2가지 스포너를 같이 생성한 이유는
			// 추후 정리되면 1세대를 대체할 수 있도록 하기 위함입니다.
			else if (defineStage.generation == 2)
			{
				// A generation-2 stage gets both a monster spawner and a field item spawner. Any
				// other generation value creates no spawner.
				GameObject newGO = new GameObject("_MonsterSpawner");
				newGO.transform.parent = transform;
				monsterSpawner = newGO.AddComponent<MonsterSpawner>();
				monsterSpawner.Initialize();

				GameObject newGO2 = new GameObject("_FieldItemSpawner");
				newGO2.transform.parent = transform;
				fieldItemSpawner = newGO2.AddComponent<FieldItemSpawner>();
				fieldItemSpawner.Initialize();
			}
		}
		else
		{
			// 월드 게임 오브젝트
			worldCam = GameObject.FindWithTag("WorldCamera");
		}
	}

	private void InitMissionType()
	{
		// 싱글플레이어
		if (PhotonNetwork.offlineMode)
		{
			// The selected stage index picks the row from DBTableManager's defineStage table, and
			// every later offline check reads that row.
			int stageIdx = Singleton<DataManager>.Instance.selectStage.stageIdx;
			defineStage = Singleton<DBTableManager>.Instance.defineStage[stageIdx];
			
			// 생존
			if (defineStage.missionType == (byte)MissionType.Attack)
			{
				// Attack and Defense share the kill-count panel, seeded with spawnLength.
				panelMissionType.missionType1.SetActive(true);
				panelMissionType.missionType1_Label_ZombieCount.text = defineStage.spawnLength.ToString();
			}
			// 디펜스
			else if (defineStage.missionType == (byte)MissionType.Defense)
			{
				panelMissionType.missionType1.SetActive(true);
				panelMissionType.missionType1_Label_ZombieCount.text = defineStage.spawnLength.ToString();
			}
			// 보호
			else if (defineStage.missionType == (byte)MissionType.Rescue)
			{
				panelMissionType.missionType3.SetActive(true);
			}
		}

		// 멀티플레이어
		else
		{
			// init gameMode
			gameMode = (int)PhotonNetwork.room.customProperties["gm"];

			// init gameTime
			gameTime = (int)PhotonNetwork.room.customProperties["t"];

			// 팀전
			if (gameMode == 101)
			{
				// Only the master client starts the round clock and zeroes the team scores. Each
				// goes out in its own SetCustomProperties call.
				if (PhotonNetwork.isMasterClient)
				{
					// init refTime
					refTime = (float)PhotonNetwork.time;
					ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable()
					{
						{ "refTime", refTime }
					};

					// init totalScoreRed
					PhotonNetwork.room.SetCustomProperties(hashtable);
					hashtable = new ExitGames.Client.Photon.Hashtable()
					{
						{ "totalScoreRed", 0 }
					};
					PhotonNetwork.room.SetCustomProperties(hashtable);

					// init totalScoreBlue
					hashtable = new ExitGames.Client.Photon.Hashtable()
					{
						{ "totalScoreBlue", 0 }
					};
					PhotonNetwork.room.SetCustomProperties(hashtable);
				}
				else
				{
					// init refTime
					refTime = (float)PhotonNetwork.room.customProperties["refTime"];
				}

				panelMissionType.missionType101.SetActive(true);
			}
		}

		// The mission panel is activated in every mode, whichever mission type was chosen.
		panelMissionType.panel.SetActive(true);
	}

	private void UpdateMissionType()
	{
		// 싱글플레이어
		if (PhotonNetwork.offlineMode)
		{
			// 생존
			if (defineStage.missionType == (byte)MissionType.Attack)
			{
				// Remaining monsters equal spawnLength minus kills. For example, 30 and 28 give
				// "2". A negative result is shown as 0 below.
				int leftMonster = defineStage.spawnLength - playDataRecord.kill;
				panelMissionType.missionType1_Label_ZombieCount.text = leftMonster.ToString();

				// 스테이지 완료
				if (leftMonster <= 0)
				{
					leftMonster = 0;
					panelMissionType.missionType1_Label_ZombieCount.text = leftMonster.ToString();

					// 보스
					if (defineStage.bigBoss == true)
					{
						// 보스 생성
						if (bigBossSpawn == false)
						{
							bigBossSpawn = true;
							MonsterSpawn(SpawnPointBigBoss.trans, true);
						}
					}

					else
					{
						// 미션 성공 : 종료
						missionSuccess = true;
						state = State.Over;
					}
				}
			}

			// 디펜스
			else if (defineStage.missionType == (byte)MissionType.Defense)
			{
				// Defense is won by the same kill count. Until then, it is lost once all defense
				// objects are broken.
				int leftMonster = defineStage.spawnLength - playDataRecord.kill;
				panelMissionType.missionType1_Label_ZombieCount.text = leftMonster.ToString();

				// 스테이지 완료
				if (leftMonster <= 0)
				{
					leftMonster = 0;
					panelMissionType.missionType1_Label_ZombieCount.text = leftMonster.ToString();

					// 미션 성공 : 종료
					missionSuccess = true;
					state = State.Over;
				}
				// 실패 체크
				else
				{
					// Starts true and is cleared by any intact object. With an empty list it stays
					// true, so the mission fails.
					bool IsBrokenAll = true;
					for (int i = 0; i < defenseObject.Count; ++i)
					{
						// 오브젝트가 살아 있음 : 실패 체크 중단
						if (defenseObject[i].isBroken == false)
						{
							IsBrokenAll = false;
						}
					}

					// 모든 오브젝트가 파괴 됨 : 미션 실패
					if (IsBrokenAll)
					{
						missionSuccess = false;
						state = State.Over;
					}
				}
			}

			// 보호
			else if (defineStage.missionType == (byte)MissionType.Rescue)
			{

			}
		}

		// 멀티플레이어
		else
		{
			// 팀전
			if (gameMode == 101)
			{
				// Elapsed time comes from Photon's shared clock, measured against refTime. For
				// example, gameTime 5 gives 300 s, and 250.4 s elapsed leaves 49.6 s, shown as
				// "00:49".
				float time = (float)PhotonNetwork.time - refTime;
				int gameSec = gameTime * 60;
				float left = gameSec - time;

				// timer secToText
				int minutes = Mathf.FloorToInt(left / 60);
				int seconds = Mathf.FloorToInt(left - minutes * 60);
				panelMultiPlayMissionTeamMatch.labelTimer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

				// 팀점수 업데이트
				UpdateTeamScore();

				// LeftTime 10secs : lobby close
				if (left <= 10f)
				{
					// In the last 10 seconds, the master closes and hides the room so no one joins
					// a finishing round. Checking open keeps this from repeating every frame.
					if (PhotonNetwork.room.open && PhotonNetwork.isMasterClient)
					{
						PhotonNetwork.room.open = false;
						PhotonNetwork.room.visible = false;
					}
				}

				// new round start!
				if (left <= 0f)
				{
					// 강제 종료 처리
					// 팀전 게임 종료
					gameOver = true;

					// 리스폰 타이머 실행 중이면 강제 종료
					if (canRespawn)
					{
						canRespawn = false;
					}

					// DeathPanel 비활성화
					panelMultiPlayDie.panel.SetActive(false);

					// TeamSelectPanel 비활성화
					panelMultiPlayTeamSelect.panel.SetActive(false);

					// PausePanel 비활성화
					panelPause.panel.SetActive(false);

					// OptionPanel 비활성화
					panelOption.panel.SetActive(false);

					// InfoPanel 비활성화
					panelUserInfo.panel.SetActive(false);

					// ControlPanel 비활성화
					panelUserControl.panel.SetActive(false);

					// MissionPanel 비활성화
					panelMultiPlayMissionTeamMatch.panel.SetActive(false);

					// 순위 시스템 초기화
					panelMultiPlayLeaderBoard.leaderBoard.ShowLeaderBoard("GameResult", 1, Vector3.zero);

					// activate player camera
					worldCam.SetActive(true);

					// Player Destory on Network
					if (player != null)
					{
						PhotonNetwork.Destroy(player);
					}

					// 팀 스코어 체크
					int totalScoreRed = (int)PhotonNetwork.room.customProperties["totalScoreRed"];
					int totalScoreBlue = (int)PhotonNetwork.room.customProperties["totalScoreBlue"];
					// The leaderboard turns the final scores into this player's reward, with gold
					// in x and exp in y, which are truncated to ints and saved.
					Vector2 playerReward = panelMultiPlayLeaderBoard.leaderBoard.PlayerRewardCalc(totalScoreRed, totalScoreBlue, PhotonNetwork.player);

					int playerGetGold = (int)playerReward.x;
					int playerGetExp = (int)playerReward.y;
					Singleton<DataManager>.Instance.gameDataACT.gold += playerGetGold;
					Singleton<DataManager>.Instance.gameData.userGameData.exp += playerGetExp;
					Singleton<DataManager>.Instance.SaveData();
				}
			}
		}
	}

	public void SpawnPlayer(Vector3 pos, Quaternion rot)
	{
		// The mounted loadout is serialized to a string and passed as Photon instantiation data,
		// so every instance of the player object receives it.
		string propData = PlayerPrefsPro.ClassToString(Singleton<DataManager>.Instance.gameData.userMountInfo);

		// 멀티플레이어 플레이어 생성
		GameObject go = PhotonNetwork.Instantiate("Player", pos, rot, 0, new object [] {propData});
		player = go;
		// The controller and health references are cached before the option methods below, which
		// all dereference controller.
		controller = go.GetComponent<FPSController>();
		onHealth = go.GetComponent<OnHealth>();

		ApplyOptionControlSensitivity();
		ApplyOptionControlAutoFire();
		ApplyOptionControlLeftControl();
		ApplyOptionControlInvertCam();

		// Consumable use limits are reset on every spawn, and their labels are refreshed right
		// after.
		InitLimitConsumeInfo();

		UpdateLimitConsumeInfo();

		// IntiRPC
		go.GetComponent<MultiPlayPlayer>().Initialize();
		go.GetComponent<MultiPlayUserInfo>().Initialize();

		// Set Target
		targets.Add(player.transform);

		// InfoPanel 활성화
		panelUserInfo.panel.SetActive(true);

		// ControlPanel 활성화
		panelUserControl.panel.SetActive(true);

		// The burst button starts each life showing the disabled sprite.
		Singleton<GameManager>.Instance.panelUserControl.btnBurstSprite.spriteName = "UI_Btn_PAMPAS_Disable";
	}

	private void SpawnDefenseObject()
	{
		// Total health is taken from the refMissionType row for Defense at the chosen difficulty
		// and split evenly across every spawn point. For example, 900 HP over 3 points gives 300
		// each.
		SpawnPointDefenseObject[] spawner = FindObjectsOfType<SpawnPointDefenseObject>();

		float totalHealth = 0;
		if (Singleton<DataManager>.Instance.selectStage.difficult == 1) // easy
		{
			totalHealth = Singleton<DBTableManager>.Instance.refMissionType[(byte)MissionType.Defense].easyHP;
		}
		else if (Singleton<DataManager>.Instance.selectStage.difficult == 2) // normal
		{
			totalHealth = Singleton<DBTableManager>.Instance.refMissionType[(byte)MissionType.Defense].normalHP;
		}
		else if (Singleton<DataManager>.Instance.selectStage.difficult == 3) // hard
		{
			totalHealth = Singleton<DBTableManager>.Instance.refMissionType[(byte)MissionType.Defense].hardHP;
		}
		totalHealth /= spawner.Length;

		for (int i = 0; i < spawner.Length; ++i)
		{
			GameObject go = PhotonNetwork.Instantiate("DefenseObject", spawner[i].trans.position, spawner[i].trans.rotation, 0);
			// Replaces the view ID that Instantiate assigned with one from AllocateSceneViewID.
			go.GetPhotonView().viewID = PhotonNetwork.AllocateSceneViewID();
			targets.Add(go.transform);
			defenseObject.Add(go.GetComponent<DefenseObject>());
			go.GetComponent<DefenseObject>().health = totalHealth;
		}
	}

	/// <summary>
	/// A single rescue target is spawned at the one NonPlayer spawn point, with the full difficulty
	/// HP, unsplit.
	/// </summary>
	private void SpawnNonPlayer()
	{
		GameObject go = PhotonNetwork.Instantiate("NonPlayer", SpawnPointNonPlayer.trans.position, SpawnPointNonPlayer.trans.rotation, 0);
		go.GetPhotonView().viewID = PhotonNetwork.AllocateSceneViewID();
		targets.Add(go.transform);

		float totalHealth = 0;
		if (Singleton<DataManager>.Instance.selectStage.difficult == 1) // easy
		{
			totalHealth = Singleton<DBTableManager>.Instance.refMissionType[(byte)MissionType.Rescue].easyHP;
		}
		else if (Singleton<DataManager>.Instance.selectStage.difficult == 2) // normal
		{
			totalHealth = Singleton<DBTableManager>.Instance.refMissionType[(byte)MissionType.Rescue].normalHP;
		}
		else if (Singleton<DataManager>.Instance.selectStage.difficult == 3) // hard
		{
			totalHealth = Singleton<DBTableManager>.Instance.refMissionType[(byte)MissionType.Rescue].hardHP;
		}
		go.GetComponent<NonPlayerController>().health = totalHealth;
	}

	//---------------------------------------------------
	public void UISwapContol(string name)
	{
		// Swap_Gun toggles between Primary and Secondary and refreshes the gun panel from the
		// matching mounted item.
		if (name == "Swap_Gun")
		{
			// 맨손 상태
			if (controller.handType == FPSController.HandType.Primary)
			{
				controller.SetHandType(FPSController.HandType.Secondary);
				UpdateSwapGunInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.secondary);
			}

			// Gun 상태
			else if (controller.handType == FPSController.HandType.Secondary)
			{
				controller.SetHandType(FPSController.HandType.Primary);
				UpdateSwapGunInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.primary);
			}

			// Melee 상태
			else if (controller.handType == FPSController.HandType.Melee)
			{
				// 이전에 사용하던 무기가 보조총인 경우
				if (controller.lastHandType == FPSController.HandType.Secondary)
				{
					controller.SetHandType(FPSController.HandType.Primary);
					UpdateSwapGunInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.primary);
					UpdateSwapMeleeInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.melee);
				}

				// 이전에 사용하던 무기가 주총인 경우
				else
				{
					controller.SetHandType(controller.lastHandType);
					UpdateSwapMeleeInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.melee);
				}
			}
		}

		else if (name == "Swap_Melee")
		{
			// 현재 무기가 Melee라면 먼저 가졌던 총기로 스위치 전환
			if (controller.handType == FPSController.HandType.Melee)
			{
				controller.SetHandType(controller.lastHandType);
				UpdateSwapMeleeInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.melee);
			}

			// 현재 무기가 주총이거나 보조총이라면 Melee로 스위치 전환
			else
			{
				controller.SetHandType(FPSController.HandType.Melee);
				if (controller.lastHandType == FPSController.HandType.Primary)
				{
					UpdateSwapMeleeInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.primary);
				}
				else if (controller.lastHandType == FPSController.HandType.Secondary)
				{
					UpdateSwapMeleeInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.secondary);
				}
			}
		} else if (name == "Swap_Bomb")
		{
			// 현재 무기가 각종 수류탄을 가지고 있거나 소모품 개수가 0개라면 스위치 전환 불가능
			if (controller.handType == FPSController.HandType.Bomb || controller.handType == FPSController.HandType.Medical
				|| Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount <= 0
				|| (int)panelUserControl.swapConsume[0].limitCount <= 0)
			{
				return;
			}
			controller.SetHandType(FPSController.HandType.Bomb);
		}

		else if (name == "Swap_Medical")
		{
			// 현재 무기가 각종 수류탄을 가지고 있거나 소모품 개수가 0개라면 스위치 전환 불가능
			if (controller.handType == FPSController.HandType.Bomb || controller.handType == FPSController.HandType.Medical
				|| Singleton<DataManager>.Instance.gameData.userInventory.medical[0].amount <= 0
				|| (int)panelUserControl.swapConsume[1].limitCount <= 0)
			{
				return;
			}
			controller.SetHandType(FPSController.HandType.Medical);
		}
	}

	public void UpdateSwapGunInfo(int idx)
	{
		// Icon
		DefineItem tmpDefineItem = Singleton<DBTableManager>.Instance.defineItem[idx];

		sb.Append("Mark_");
		sb.Append(tmpDefineItem.objName);
		panelUserControl.swapGun.spriteGun.spriteName = sb.ToString();
		sb.Length = 0;
		panelUserControl.swapGun.spriteGun.MakePixelPerfect();

		// Name
		panelUserControl.swapGun.objName.text = tmpDefineItem.objName;

		// Bullet -> Slider(bulletInMagazine), Text(bulletInMagazine), Text(bulletLeft)
		float bulletPerClip = (int)controller.currentWeapon.bulletPerClip;
		float bulletInMagazine = (int)controller.currentWeapon.bulletInMagazine;
		int bulletLeft = (int)controller.currentWeapon.bulletLeft;
		panelUserControl.swapGun.bulletSlider.value = bulletInMagazine / bulletPerClip;
		panelUserControl.swapGun.bulletInMagazine.text = bulletInMagazine.ToString();
		panelUserControl.swapGun.bulletLeft.text = bulletLeft.ToString();
	}

	public void UpdateSwapMeleeInfo(int idx)
	{
		// Icon -> Image(spriteMelee)
		DefineItem tmpDefineItem = Singleton<DBTableManager>.Instance.defineItem[idx];

		sb.Append("Mark_");
		sb.Append(tmpDefineItem.objName);
		panelUserControl.swapMelee.spriteMelee.spriteName = sb.ToString();
		sb.Length = 0;
		panelUserControl.swapMelee.spriteMelee.MakePixelPerfect();
	}

	public void UpdateGetGoldInfo()
	{
		// labelGold -> Label(labelGold)
		panelUserInfo.labelGetGold.text = playDataRecord.gold.ToString();
		// The gold label is refreshed before its animation replays.
		panelUserInfo.getGold.Play();
	}

	public void UpdateHealthInfo()
	{
		// HealthBar -> Image(healthBar) + Label(healthLabel)
		// ShieldBar -> Image(shieldBar) + Label(shieldLabel)
		shieldBar.value = onHealth.Shield / onHealth.maxShield;
		shieldLabel.text = onHealth.Shield.ToString("F0");
		healthBar.value = onHealth.Health / onHealth.maxHealth;
		healthLabel.text = onHealth.Health.ToString("F0");
	}

	public void UpdateBulletInfo()
	{
		// Only gun hands refresh the ammo display. Melee, bomb and medical leave it untouched.
		if (controller.handType == FPSController.HandType.Primary)
		{
			float bulletPerClip = (int)controller.currentWeapon.bulletPerClip;
			float bulletInMagazine = (int)controller.currentWeapon.bulletInMagazine;
			int bulletLeft = (int)controller.currentWeapon.bulletLeft;
			panelUserControl.swapGun.bulletSlider.value = bulletInMagazine / bulletPerClip;
			panelUserControl.swapGun.bulletInMagazine.text = bulletInMagazine.ToString();
			panelUserControl.swapGun.bulletLeft.text = bulletLeft.ToString();
		}
		else if (controller.handType == FPSController.HandType.Secondary)
		{
			float bulletPerClip = (int)controller.currentWeapon.bulletPerClip;
			float bulletInMagazine = (int)controller.currentWeapon.bulletInMagazine;
			int bulletLeft = (int)controller.currentWeapon.bulletLeft;
			panelUserControl.swapGun.bulletSlider.value = bulletInMagazine / bulletPerClip;
			panelUserControl.swapGun.bulletInMagazine.text = bulletInMagazine.ToString();
			panelUserControl.swapGun.bulletLeft.text = bulletLeft.ToString();
		}
	}

	public void InitConsumeInfo()
	{
		UserMountInfo tmpMount = Singleton<DataManager>.Instance.gameData.userMountInfo;
		// Consume slot 0 maps to the first bomb entry and slot 1 to the first medical entry. A
		// mounted value of 0 hides that button.
		if (tmpMount.consume[0] == 0)
		{
			panelUserControl.swapConsume[0].button.gameObject.SetActive(false);
		}
		else
		{
			panelUserControl.swapConsume[0].amount.text = Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount.ToString();
		}

		if (tmpMount.consume[1] == 0)
		{
			panelUserControl.swapConsume[1].button.gameObject.SetActive(false);
		}
		else
		{
			panelUserControl.swapConsume[1].amount.text = Singleton<DataManager>.Instance.gameData.userInventory.medical[0].amount.ToString();
		}
	}

	public void UpdateConsumeInfo()
	{
		// Both counts are rewritten, even for a button that InitConsumeInfo hid.
		panelUserControl.swapConsume[0].amount.text = Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount.ToString();
		panelUserControl.swapConsume[1].amount.text = Singleton<DataManager>.Instance.gameData.userInventory.medical[0].amount.ToString();
	}

	private void InitLimitConsumeInfo()
	{
		// Per-life use limits: 2 for slot 0 and 1 for slot 1. UISwapContol refuses a swap once a
		// limit reaches 0.
		panelUserControl.swapConsume[0].limitCount = 2;
		panelUserControl.swapConsume[1].limitCount = 1;
	}

	public void UpdateLimitConsumeInfo()
	{
		panelUserControl.swapConsume[0].limit.text = panelUserControl.swapConsume[0].limitCount.ToString();
		panelUserControl.swapConsume[1].limit.text = panelUserControl.swapConsume[1].limitCount.ToString();
	}
	
	public void OnInteractionHitArrow(Transform target)
	{
		if (interactionHitArrow == null)
		{
			interactionHitArrow = controller.GetComponent<InteractionHitArrow>();
		}
		// The arrow is drawn from the current player's transform toward the source of the hit.
		interactionHitArrow.ShowHitArrow(player.transform, target);
	}

	public void OnInteractionHitScreen()
	{
		if (interactionHitScreen == null)
		{
			interactionHitScreen = controller.GetComponent<InteractionHitScreen>();
		}
		interactionHitScreen.ShowHitScreen();
	}

	public void UpdateUserControl(FireType fire, UltimateType ultimate)
	{
		// The weapon's fire type decides whether the fire button or the sniper zoom button shows.
		// Normal fire still hides the fire button when autoFire is on.
		if (fire == FireType.None)
		{
			panelUserControl.btnFire.gameObject.SetActive(false);
			panelUserControl.btnSniperZoom.gameObject.SetActive(false);
		}
		else if (fire == FireType.Normal)
		{
			bool autoFire = Singleton<DataManager>.Instance.gameOption.autoFire;
			panelUserControl.btnFire.gameObject.SetActive(!autoFire);
			panelUserControl.btnSniperZoom.gameObject.SetActive(false);
		}
		else if (fire == FireType.Sniper)
		{
			panelUserControl.btnFire.gameObject.SetActive(false);
			panelUserControl.btnSniperZoom.gameObject.SetActive(true);
		}

		if (ultimate == UltimateType.None)
		{
			panelUserControl.btnBurstMode.gameObject.SetActive(false);
		}
		else if (ultimate == UltimateType.BurstMode)
		{
			panelUserControl.btnBurstMode.gameObject.SetActive(true);
		}
	}

	public void MonsterSpawn(Transform trans, bool bigBoss)
	{
		// Only generation-1 stages create monsterGenerator.
		monsterGenerator.Spawn(trans, bigBoss);
	}

	public void FieldItemSpawn(GameObject prefab, Transform trans)
	{
		// RSC.Instance is asked for an object by the prefab's name, and only the position is
		// copied from trans.
		GameObject go = RSC.Instance(prefab.name);
		go.transform.position = trans.position;
	}

	public void UIInteraction(string buttonName)
	{
		if (buttonName == "Button_Pause")
		{
			if (gameOver == true)
			{
				return;
			}

			// Pausing freezes time only offline, since an online room keeps running for the other
			// players.
			if (PhotonNetwork.offlineMode)
			{
				Time.timeScale = 0F;
			}

			panelMultiPlayMissionTeamMatch.panel.SetActive(false);
			panelUserControl.panel.SetActive(false);
			panelUserCrossHair.panel.SetActive(false);
			panelPause.panel.SetActive(true);

			onPopup = true;
		}
		else if (buttonName == "Button_Option")
		{
			panelPause.panel.SetActive(false);
			panelOption.panel.SetActive(true);
			GetComponent<OptionManager>().InitializeOption(OptionSetting.All);
		}
		else if (buttonName == "Button_Resume")
		{
			if (PhotonNetwork.offlineMode)
			{
				Time.timeScale = 1F;
			}

			// The team-match panel returns only in online play.
			panelMultiPlayMissionTeamMatch.panel.SetActive(!PhotonNetwork.offlineMode);
			panelUserControl.panel.SetActive(true);
			panelUserCrossHair.panel.SetActive(true);
			panelPause.panel.SetActive(false);

			onPopup = false;
		}
		else if (buttonName == "Button_Back")
		{
			panelOption.panel.SetActive(false);
			panelPause.panel.SetActive(true);
		}
		else if (buttonName == "Button_Exit")
		{
			// Time scale is restored before leaving so the next scene does not start frozen.
			// LeaveRoom then leads to OnLeftRoom, which saves and loads the next scene.
			if (PhotonNetwork.offlineMode)
			{
				Time.timeScale = 1F;
			}

			gameOver = true;

			// Network가 연결 됨 : Room Out & Network Off 시작
			// Room Out : OnLeftRoom 실행
			// Network Off : OnDisconnectedFromPhoton 실행
			PhotonNetwork.LeaveRoom();
		}
	}

	/// <summary>
	/// Resets a transform to its parent's origin, with no rotation and unit scale.
	/// </summary>
	void InitTransform(Transform target)
	{
		target.localPosition = Vector3.zero;
		target.localEulerAngles = Vector3.zero;
		target.localScale = Vector3.one;
	}

	// 마스터 역할을 담당하던 클라이언트가 방을 나감
	public void OnMasterClientSwitched(PhotonPlayer player)
	{
	}

	// After exit from room, to Disconnect
	public void DisconnectFromRoom()
	{
		// The music fades back to the main BGM, and the lobby is set as nextScene on DataManager
		// before the LoadScene level loads.
		Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_GameMain);
		
		// nextScene
		Singleton<DataManager>.Instance.nextScene = "MultiPlay_Lobby";
		
		// loadScene
		Application.LoadLevel("LoadScene");
	}

	// After join to room
	public void OnJoinedRoom()
	{
		
	}

	// After exit from room
	public void OnLeftRoom()
	{
		// cheater 발각
		if (Singleton<AntiCheatManager>.Instance.cheater)
		{
			// A flagged cheater goes to GameMain without SaveData, so this session's data is not
			// saved.
			Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_GameMain);
			// nextScene
			Singleton<DataManager>.Instance.nextScene = "GameMain";
			
			// loadScene
			Application.LoadLevel("LoadScene");
			return;
		}

		Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_GameMain);

		// Saves first. Offline play then returns to GameMain.
		Singleton<DataManager>.Instance.SaveData();

		// 싱글플레이
		if (PhotonNetwork.offlineMode)
		{
			// nextScene
			Singleton<DataManager>.Instance.nextScene = "GameMain";
			
			// loadScene
			Application.LoadLevel("LoadScene");
		}

		// 멀티플레이
		else
		{
			// 초기화
			PhotonNetwork.player.name = Singleton<DataManager>.Instance.gameData.userGameData.userName;
			// Clears the team and resets rank, kill and death, so the next room starts from zero.
			// SetCustomPropertiesKDA relies on those int values being present.
			PhotonNetwork.player.SetTeam(PunTeams.Team.none);
			ExitGames.Client.Photon.Hashtable hashtable;
			hashtable = new ExitGames.Client.Photon.Hashtable()
			{
				{ "rank", Singleton<DataManager>.Instance.gameData.userGameData.rank }
			};
			PhotonNetwork.player.SetCustomProperties(hashtable);
			hashtable = new ExitGames.Client.Photon.Hashtable()
			{
				{ "kill", 0 }
			};
			PhotonNetwork.player.SetCustomProperties(hashtable);
			hashtable = new ExitGames.Client.Photon.Hashtable()
			{
				{ "death", 0 }
			};
			PhotonNetwork.player.SetCustomProperties(hashtable);
			
			// nextScene
			Singleton<DataManager>.Instance.nextScene = "MultiPlay_Lobby";
			// loadScene
			Application.LoadLevel("LoadScene");
		}
	}


	public void OnDisconnectedFromPhoton()
	{
		Application.LoadLevel("MultiPlay_Lobby");
	}

	// 다른 Client Instantiate를 하면 호출됨
	public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
	}

	public void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		// The second argument is 1 when a player joins and 0 when one leaves, in the line below.
		panelMultiPlaySystem.systemMessage.SysMessageServer(player.name, 1);
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		panelMultiPlaySystem.systemMessage.SysMessageServer(player.name, 0);

		// 최고 클라이언트(MasterClient)가 다른 사용자(클라이언트)가 퇴장할 때
		if (PhotonNetwork.isMasterClient)
		{
			// 퇴장한 사용자(클라이언트)의 오브젝트는 최고 클라이언트(MasterClient)가 파괴시킴
			PhotonNetwork.DestroyPlayerObjects(player);
		}
	}

	public void OnFailedToConnectToPhoton()
	{
		Application.LoadLevel("MultiPlay_Lobby");
	}

	public void CameraActionPlayerDeath()
	{
		// 컨트롤 카메라 해제
		panelUserControl.panel.SetActive(false);
		// Controls and the player's own cameras are switched off so the death view takes over.
		controller.enabled = false;
		controller.kickGO2.GetComponent<Camera>().enabled = false;

		// Move PlayerCam To DeathPoint
		orignPlayerCam = controller.PlayerCam;

		// The camera is moved under a new object placed at the death position, so it outlives the
		// player. Update destroys this object when the respawn countdown ends.
		GameObject PlayerDeathPoint = new GameObject("PlayerDeathPoint");
		PlayerDeathPoint.transform.position = player.transform.position;
		PlayerDeathPoint.transform.eulerAngles = player.transform.eulerAngles;

		orignPlayerCam.parent = PlayerDeathPoint.transform;
		orignPlayerCam.GetComponent<Camera>().cullingMask = (1 << LayerMask.NameToLayer("Default")
		                                                     | 1 << LayerMask.NameToLayer("TransparentFX")
		                                                     | 1 << LayerMask.NameToLayer("Ignore Raycast")
		                                                     | 1 << LayerMask.NameToLayer("Water")
		                                                     | 1 << LayerMask.NameToLayer("UI")
		                                                     | 1 << LayerMask.NameToLayer("MineFPS")
		                                                     | 1 << LayerMask.NameToLayer("MineObject")
		                                                     | 1 << LayerMask.NameToLayer("Others"));

		// Plays the death-camera animation on the reparented camera.
		orignPlayerCam.GetComponent<Animation>().Play();
	}

	public void RespawnPlayer()
	{
		// Show RespawnPanel
		panelMultiPlayDie.panel.SetActive(true);

		// Start Respawn Count
		canRespawn = true;

		// Setting Respawn Counter
		respawnTime = respawnTimer;
	}


	// PanelMultiPlayTeamSelect
	[System.Serializable]
	public class PanelMultiPlayTeamSelect
	{
		public GameObject panel;
		public UIButton btnRed;
		public UILabel btnRedLabel;
		public UIButton btnBlue;
		public UILabel btnBlueLabel;
	}

	// PanelMultiPlayLeaderBoard
	[System.Serializable]
	public class PanelMultiPlayLeaderBoard
	{
		public GameObject panel;
		/// <summary>
		/// Shows the ready and result boards and computes the end-of-round reward through
		/// PlayerRewardCalc.
		/// </summary>
		public MultiPlayLeaderBoard leaderBoard;
		public UILabel labelTitle;
	}

	// PanelMultiPlayChat
	[System.Serializable]
	public class PanelMultiPlayChat
	{
		public GameObject panel;
	}

	// PanelMultiPlaySystem
	[System.Serializable]
	public class PanelMultiPlaySystem
	{
		public GameObject panel;
		/// <summary>
		/// Prints join and leave notices, passing a flag of 1 or 0.
		/// </summary>
		public MultiPlaySystemMessage systemMessage;
	}

	// PanelMultiPlayMission
	[System.Serializable]
	public class PanelMultiPlayMissionTeamMatch
	{
		public GameObject panel;
		/// <summary>
		/// Shows the remaining round time as mm:ss, rewritten every frame.
		/// </summary>
		public UILabel labelTimer;
		public UILabel labelRedTeamScore;
		public UILabel labelBlueTeamScore;
	}

	[System.Serializable]
	public class PanelMultiPlayDie
	{
		public GameObject panel;
		/// <summary>
		/// Shows the respawn countdown with two decimals.
		/// </summary>
		public UILabel labelRespawnCounter;
	}

	[System.Serializable]
	public class PanelMissionType
	{
		public GameObject panel;
		public GameObject missionType1;
		/// <summary>
		/// Remaining-kill count label, shared by Attack and Defense missions.
		/// </summary>
		public UILabel missionType1_Label_ZombieCount;
		public GameObject missionType2;
		public UILabel missionType2_Label_leftTime;
		public GameObject missionType3;
		public UISlider missionType3_HealthBar;
		/// <summary>
		/// Shown when gameMode is 101.
		/// </summary>
		public GameObject missionType101;
	}

	[System.Serializable]
	public class PanelUserInfo
	{
		public GameObject panel;
		public GameObject btnPause;
		public UILabel labelGetGold;
		/// <summary>
		/// Replayed each time gold is picked up.
		/// </summary>
		public Animation getGold;
	}

	[System.Serializable]
	public class PanelUserControl
	{
		public GameObject panel;
		public Transform btnFire;
		public Transform btnReload;
		public Transform btnJump;
		public Transform btnJoyStick;
		public UISwapGun swapGun;
		public UISwapMelee swapMelee;
		/// <summary>
		/// Index 0 is the bomb slot and index 1 the medical slot, so at least two entries are
		/// required.
		/// </summary>
		public UISwapConsume[] swapConsume;
		public Transform btnBurstMode;
		/// <summary>
		/// Reset to the disabled sprite on every spawn.
		/// </summary>
		public UISprite btnBurstSprite;
		public Transform btnSniperZoom;
	}

	[System.Serializable]
	public class PanelUserCrossHair
	{
		public GameObject panel;
		public GameObject scope;
	}

	[System.Serializable]
	public class PanelPause
	{
		public GameObject panel;
	}

	[System.Serializable]
	public class PanelOption
	{
		public GameObject panel;
	}

	[System.Serializable]
	public class PanelResult
	{
		public GameObject panel;
		/// <summary>
		/// Banner shown for 3 seconds, then hidden when the result view opens.
		/// </summary>
		public GameObject missionClear;
		public GameObject missionFailed;
		public GameObject resultView;
		/// <summary>
		/// Visible only when an ad is ready. Show hides it after a finished ad.
		/// </summary>
		public GameObject freeGemButton;
		public UILabel getGold;
		public UILabel getGem;
		public UILabel getScroll;
		public UILabel getRewardStage;
		public UILabel getRewardAds;
		public UILabel killCnt;
		public UILabel headshotCnt;
		public UILabel liveTime;
		public UILabel getExp;
		/// <summary>
		/// Played once with the SFX volume option when the matching banner appears.
		/// </summary>
		public AudioClip FX_MissionSuccess;
		public AudioClip FX_MissionFailed;
		public AudioClip FX_FreeGem;
	}

	[System.Serializable]
	public class PanelDesc
	{
		public GameObject panel;
		public UIPlayTween tween;
		/// <summary>
		/// Its key is set by ShowDescFX from the stage's mission type.
		/// </summary>
		public UILocalize desc;
	}

	[System.Serializable]
	public class PanelEffect
	{
		public GameObject panel;
		/// <summary>
		/// Played by FXHeahShot after its half-second delay.
		/// </summary>
		public Animation headshot;
	}

	[System.Serializable]
	public class PanelWarning
	{
		public GameObject panel;
		public GameObject[] prefab;
	}

	[System.Serializable]
	public class UISwapGun
	{
		public Transform button;
		public UISprite spriteGun;
		public UILabel objName;
		/// <summary>
		/// Shows the magazine fill ratio, from bulletInMagazine over bulletPerClip.
		/// </summary>
		public UISlider bulletSlider;
		public UILabel bulletInMagazine;
		public UILabel bulletLeft;
	}

	[System.Serializable]
	public class UISwapMelee
	{
		public Transform button;
		public UISprite spriteMelee;
	}

	[System.Serializable]
	public class UISwapConsume
	{
		public Transform button;
		public UISprite spriteConsume;
		public UILabel amount;
		public UILabel limit;
		/// <summary>
		/// Remaining uses of this consumable in the current life. ObscuredInt from the anti-cheat
		/// library keeps the value encoded in memory.
		/// </summary>
		public ObscuredInt limitCount;
	}

	[System.Serializable]
	public class SoundClip
	{
		/// <summary>
		/// Played one at a time through the manager's AudioSource, at the SFX volume option.
		/// </summary>
		public AudioClip headShot;
		public AudioClip warning;
		public AudioClip jambaHowl;
		public AudioClip gameStart;
	}

	[System.Serializable]
	public class PlayDataRecord
	{
		/// <summary>
		/// Stored in anti-cheat obscured types. Byte-backed fields such as kill hold 0 to 255, and
		/// kill drives the remaining-monster count.
		/// </summary>
		public ObscuredInt exp;
		public ObscuredInt gold;
		public ObscuredInt gem;
		public ObscuredInt upgradeScroll;
		public ObscuredFloat playTime;
		public ObscuredByte kill;
		public ObscuredFloat damageGiven;
		public ObscuredFloat damageReceived;
		public ObscuredByte getBulletCnt;
		public ObscuredByte getHeartCnt;
		public ObscuredByte getBulletBoxCnt;
		public ObscuredByte getHeartBoxCnt;
		public ObscuredInt useBullet;
		public ObscuredInt useGrenade;
		public ObscuredInt usePainkiller;
		public ObscuredInt actionHeadShotCnt;
		public ObscuredInt actionJumpCnt;
		public ObscuredByte multiPlayKill;
		public ObscuredByte multiPlayDeath;
		public ObscuredByte multiPlayHeadShot;
	}
}
