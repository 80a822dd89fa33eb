/*
 * Runs the multiplayer lobby: it connects to Photon, lists and filters rooms, and creates or joins
 * a room. When a join or create starts, it picks the background music and the next scene. All room
 * settings gather in the shared roomProperties table: "gm" is set in Start, "map" is set every
 * frame from the centered carousel item, and "rs", "t" and "pw" are set only when a room is
 * created. The join flag marks that a join was started here, and OnLeftLobby uses it to load
 * "LoadScene". UI buttons reach the Event methods through LobbyButton by button name.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class MultiPlayLobbyManager : MonoBehaviour {

	[System.Serializable]
	public class PanelLobby {
		public GameObject panel;
	}
	[System.Serializable]
	public class PanelCreateRoom {
		public GameObject panel;
		public GameObject buttonCreateRoom;

		public UIInput roomName;
		public UIInput password;
		public UIPopupList gameMode;
		public UIPopupList maxPlayer;
		public UIPopupList gameTime;
	}
	[System.Serializable]
	public class PanelCustom {
		public GameObject panel;
		public Transform rootGO;
		public GameObject prefab;

		public UIInput searchRoom;

		public UIButton buttonJoinRoom;
		public UILabel labelJoinRoom;

		public GameObject selectRoom;
	}
	[System.Serializable]
	public class PanelInputPassword {
		public GameObject panel;
		public UIInput inputPassword;
		public UIButton buttonJoinRoomPrivate;
		public UILabel labelJoinRoom;
	}

	public GameObject panelLoading;
	public UILabel labelLoading;

	public PanelLobby panelLobby;
	public PanelCreateRoom panelCreateRoom;
	public PanelCustom panelCustom;
	public PanelInputPassword panelInputPassword;
	public UICenterOnChild root;

	/// <summary>
	/// Set to true just before a join request and cleared when a join fails. While it is true,
	/// OnLeftLobby loads the scene of the room's map.
	/// </summary>
	private bool join = false;

	/// <summary>
	/// Room rows currently shown in the custom panel. They are destroyed and cleared before every
	/// rebuild and when the panel is hidden.
	/// </summary>
	private List<GameObject> roomInfoPrefab = new List<GameObject>();

	/// <summary>
	/// Settings for both creating a room and random matchmaking. They persist between calls, so
	/// each user of the table sets or removes the keys it needs.
	/// </summary>
	private Hashtable roomProperties = new Hashtable();

	/// <summary>
	/// Last map index read from the carousel. Starting at 0 means the first frame whose centered
	/// item is named with any non-zero number writes "map".
	/// </summary>
	private int lastMapIdx = 0;

	// -------------------------------

	void Awake() {
		Initialize();
	}

	void Start() {
		if (!PhotonNetwork.connected) {
			Connect();
		}

		// Seeds "gm" before the first create or random join can read it.
		UpdateSelectMode();
	}

	void Update() {
		// Lobby로 이동 중 오류 검사
		if (panelLoading.activeSelf) {
			// Shows the live connection state while the loading panel is open, for example
			// "Connecting...".
			labelLoading.text = PhotonNetwork.connectionState.ToString() + "...";
		}

		// 방선택 UI 최적화
		if (panelCustom.panel.activeSelf) {
			// The Join button is enabled only while a row is selected. OnSelectRoom sets the
			// selection and HideObject clears it.
			if (panelCustom.selectRoom != null) {
				panelCustom.buttonJoinRoom.isEnabled = true;
				panelCustom.labelJoinRoom.color = Color.white;
			}
			else {
				panelCustom.buttonJoinRoom.isEnabled = false;
				panelCustom.labelJoinRoom.color = Color.gray;
			}
		}

		// Runs every frame, but it only writes "map" when the centered carousel item changes.
		UpdateSelectWorld();
	}

	/********************
	 * 
	 * 초기화
	 * 
	 *******************/
	void Initialize() {
		PhotonNetwork.automaticallySyncScene = true;
	}

	void Connect() {
		panelLoading.SetActive(true);

		// The app version keeps this client with players on the same version.
		PhotonNetwork.ConnectUsingSettings(Singleton<DataManager>.Instance.appVersion);
	}

	/********************
	 * 
	 * 포톤 콜백 함수
	 * 
	 *******************/
	void OnJoinedLobby() {
		panelLoading.SetActive(false);
		panelLobby.panel.SetActive(true);

		// Publishes the player's name, no team and a rank, and resets kill and death to 0 on every
		// lobby entry.
		PhotonNetwork.player.name = Singleton<DataManager>.Instance.gameData.userGameData.userName;
		PhotonNetwork.player.SetTeam(PunTeams.Team.none);

		Hashtable properties;
		// Each call sends one key, and Photon merges custom properties, so rank, kill and death
		// all end up set.
		properties = new Hashtable() { { "rank", Singleton<DataManager>.Instance.gameData.userGameData.rank } };
		PhotonNetwork.player.SetCustomProperties(properties);
		properties = new Hashtable() { { "kill", 0 } };
		PhotonNetwork.player.SetCustomProperties(properties);
		properties = new Hashtable() { { "death", 0 } };
		PhotonNetwork.player.SetCustomProperties(properties);
	}

	void OnLeftLobby() {
		if (join) {
			// Reads the map id from the joined room, so PhotonNetwork.room must be set whenever
			// join is true here. 20001 to 20004 each choose a music track and a scene name, and
			// any other id leaves nextScene unchanged.
			int map = int.Parse(PhotonNetwork.room.customProperties["map"].ToString());
			if (map == 20001) {
				Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[0]);
				Singleton<DataManager>.Instance.nextScene = "WareHouse";
			}
			else if (map == 20002) {
				Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[1]);
				Singleton<DataManager>.Instance.nextScene = "SupplyDepot";
			}
			else if (map == 20003) {
				Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[2]);
				Singleton<DataManager>.Instance.nextScene = "Victorini";
			}
			else if (map == 20004) {
				Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[3]);
				Singleton<DataManager>.Instance.nextScene = "Overpass";
			}

			// The scene load goes through LoadScene, which can then read the nextScene set above.
			// With automaticallySyncScene on, other clients follow the master's scene load.
			PhotonNetwork.LoadLevel("LoadScene");
		}
	}

	void OnConnectedToPhoton() {

	}

	void OnConnectedToMaster() {

	}

	void OnDisconnectedFromPhoton() {

	}

	void OnConnectionFail() {

	}

	void OnFailedToConnectToPhoton() {
		// When the connection fails, the game returns to the main scene.
		Application.LoadLevel("GameMain");
	}

	void OnCreatedRoom() {
		// Uses the map stored in roomProperties by UpdateSelectWorld, so a map must have been
		// chosen before a room is created.
		int map = int.Parse(roomProperties["map"].ToString());
		if (map == 20001) {
			Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[0]);
			Singleton<DataManager>.Instance.nextScene = "WareHouse";
		}
		else if (map == 20002) {
			Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[1]);
			Singleton<DataManager>.Instance.nextScene = "SupplyDepot";
		}
		else if (map == 20003) {
			Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[2]);
			Singleton<DataManager>.Instance.nextScene = "Victorini";
		}
		else if (map == 20004) {
			Singleton<BGMManager>.Instance.CrossInOut(null, Singleton<BGMManager>.Instance.BGM_Multi[3]);
			Singleton<DataManager>.Instance.nextScene = "Overpass";
		}

		PhotonNetwork.LoadLevel("LoadScene");
	}

	void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
		Debug.Log("Code : " + codeAndMsg[0].ToString() + " / Message : " + codeAndMsg[1].ToString());
	}

	void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
		Debug.Log("Code : " + codeAndMsg[0].ToString() + " / Meesage : " + codeAndMsg[1].ToString());
		// Clears the flag so a later lobby exit does not load a scene for a room that was never
		// joined.
		join = false;
	}

	void OnPhotonRandomJoinFailed() {
		join = false;
		// If no room matches, a room is created instead. EventCreateRoom sets "rs", "t" and "pw"
		// again, which EventJoinRoomRandom had removed or blanked.
		EventCreateRoom();
	}

	/********************
	 * 
	 * 로비&생성 이벤트 함수
	 * 
	 *******************/
	public void EventSearchRoom(string text) {
		foreach (GameObject g in roomInfoPrefab) {
			Destroy(g);
		}
		roomInfoPrefab.Clear();

		// Only rooms whose name equals the search text exactly are listed, so an empty or partial
		// text lists none.
		foreach (RoomInfo room in PhotonNetwork.GetRoomList()) {
			if (room.name == text) {
				GameObject roomPrefab = Instantiate(panelCustom.prefab);
				roomPrefab.transform.parent = panelCustom.rootGO;
				roomPrefab.transform.localPosition = Vector3.zero;
				roomPrefab.transform.localScale = Vector3.one;

				StartCoroutine(roomPrefab.GetComponent<RoomPrefab>().TurnOn(
					room.customProperties["rs"].ToString(),
					room.name,
					room.customProperties["gm"].ToString(),
					room.customProperties["map"].ToString(),
					room.playerCount + " / " + room.maxPlayers,
					room.customProperties["pw"].ToString()
				));

				// The row itself is bound as the parameter, so a click calls OnSelectRoom with
				// this row. OnSelectRoom must stay public and take one GameObject.
				EventDelegate eventDelegate = new EventDelegate(this, "OnSelectRoom");
				eventDelegate.parameters[0].obj = roomPrefab;
				roomPrefab.GetComponent<UIEventTrigger>().onClick.Add(eventDelegate);

				roomInfoPrefab.Add(roomPrefab);
			}
		}
	}

	void EventRefresh() {
		foreach (GameObject g in roomInfoPrefab) {
			Destroy(g);
		}
		roomInfoPrefab.Clear();

		// Limits the list to 50 rows. For example, with 60 rooms the loop breaks after the 50th.
		int idx = 50;
		foreach (RoomInfo room in PhotonNetwork.GetRoomList()) {
			GameObject roomPrefab = Instantiate(panelCustom.prefab);
			roomPrefab.transform.parent = panelCustom.rootGO;
			roomPrefab.transform.localPosition = Vector3.zero;
			roomPrefab.transform.localScale = Vector3.one;

			StartCoroutine(roomPrefab.GetComponent<RoomPrefab>().TurnOn(
				room.customProperties["rs"].ToString(),
				room.name,
				room.customProperties["gm"].ToString(),
				room.customProperties["map"].ToString(),
				room.playerCount + " / " + room.maxPlayers,
				room.customProperties["pw"].ToString()
			));
			
			EventDelegate eventDelegate = new EventDelegate(this, "OnSelectRoom");
			eventDelegate.parameters[0].obj = roomPrefab;
			roomPrefab.GetComponent<UIEventTrigger>().onClick.Add(eventDelegate);

			roomInfoPrefab.Add(roomPrefab);

			idx--;
			if (idx <= 0) {
				break;
			}
		}

		// Enables the grid so it lays out the newly added rows.
		panelCustom.rootGO.GetComponent<UIGrid>().enabled = true;
	}

	public void OnSelectRoom(GameObject target) {
		if (panelCustom.selectRoom != null) {
			// Un-highlights the previous row before the new one is highlighted.
			panelCustom.selectRoom.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_bar";
		}
		panelCustom.selectRoom = target;
		panelCustom.selectRoom.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_bar_h";
	}

	void EventCreateRoom() {
		panelLoading.SetActive(true);

		string[] roomPropsInLobby = { "rs", "gm", "map", "pw" };
		string roomName = null;
		bool isVisible = true;
		bool isOpen = true;
		byte maxPlayers = 8;

		// An empty name passes null to CreateRoom so that Photon assigns the name, and "rs"
		// records this as 1. A typed name sets "rs" to 0.
		if (string.IsNullOrEmpty(panelCreateRoom.roomName.value)) {
			roomProperties["rs"] = 1;
		}
		else {
			roomProperties["rs"] = 0;
			roomName = panelCreateRoom.roomName.value;
		}

		// byte.Parse throws if the popup value is not a number from 0 to 255, and no room is then
		// created. The same holds for int.Parse of the game time.
		maxPlayers = byte.Parse(panelCreateRoom.maxPlayer.value);
		roomProperties["t"] = int.Parse(panelCreateRoom.gameTime.value);

		if (string.IsNullOrEmpty(panelCreateRoom.password.value)) {
			roomProperties["pw"] = string.Empty;
		}
		else {
			roomProperties["pw"] = panelCreateRoom.password.value;
		}

		// Only "rs", "gm", "map" and "pw" are listed for the lobby, which EventRefresh and
		// EventSearchRoom read from each RoomInfo. The game time "t" is not listed. For example,
		// an empty name, password "abc", max "8" and time "10" give rs=1, pw="abc", t=10 and
		// maxPlayers 8.
		RoomOptions roomOptions = new RoomOptions() {
			isVisible = isVisible,
			isOpen = isOpen,
			maxPlayers = maxPlayers,
			customRoomProperties = roomProperties,
			customRoomPropertiesForLobby = roomPropsInLobby
		};

		PhotonNetwork.CreateRoom(roomName, roomOptions, TypedLobby.Default);
	}

	void EventJoinRoom() {
		if (panelCustom.selectRoom == null)
			return;

		string roomkey = panelCustom.selectRoom.GetComponent<RoomPrefab>().RoomKey;
		string password = panelCustom.selectRoom.GetComponent<RoomPrefab>().RoomPassword;
		
		// A room without a password is joined at once. Otherwise the password panel opens and its
		// button state is set from whatever is already typed.
		if (string.IsNullOrEmpty(password)) {
			join = true;
			PhotonNetwork.JoinRoom(roomkey);
		}
		else {
			panelInputPassword.panel.SetActive(true);
			CheckRoomPassword();
		}
	}

	void EventJoinRoomPrivate() {
		string roomkey = panelCustom.selectRoom.GetComponent<RoomPrefab>().RoomKey;
		string roomPassword = panelCustom.selectRoom.GetComponent<RoomPrefab>().RoomPassword;
		string inputPassword = panelInputPassword.inputPassword.value;

		// The typed password is compared again before joining, so the request is sent only on an
		// exact match.
		if (roomPassword == inputPassword) {
			join = true;
			PhotonNetwork.JoinRoom(roomkey);
		}
	}

	void EventJoinRoomRandom() {
		// Removes the name flag and the game time so random matching filters only on "gm", "map"
		// and an empty "pw". A maxPlayers of 0 does not filter on room size.
		roomProperties.Remove("rs");
		roomProperties.Remove("t");
		roomProperties["pw"] = string.Empty;

		PhotonNetwork.JoinRandomRoom(roomProperties, 0, MatchmakingMode.RandomMatching, TypedLobby.Default, null);
		// The flag is set after the request, and a failure later clears it in
		// OnPhotonRandomJoinFailed.
		join = true;
	}

	void EventDisconnectLobby() {
		PhotonNetwork.Disconnect();
		Application.LoadLevel("GameMain");
	}

	// -------------------------------

	public void ShowObject(GameObject obj) {
		obj.SetActive(true);

		// Matching is by object name, so the panel object must be named "Panel_Custom" for its
		// list to refresh.
		if (obj.name == "Panel_Custom") {
			EventRefresh();
		}
	}

	public void HideObject(GameObject obj) {
		obj.SetActive(false);

		if (obj.name == "Panel_Custom") {
			// Closing the panel drops the selection and the rows, so a reopen starts with no row
			// chosen.
			panelCustom.selectRoom = null;

			foreach (GameObject g in roomInfoPrefab) {
				Destroy(g);
			}
			roomInfoPrefab.Clear();
		}
	}

	public void CheckRoomPassword() {
		// Needs a selected row. The result enables the private join button only when the input
		// equals the row's password.
		string roomPassword = panelCustom.selectRoom.GetComponent<RoomPrefab>().RoomPassword;
		string inputPassword = panelInputPassword.inputPassword.value;
		
		if (roomPassword == inputPassword) {
			panelInputPassword.buttonJoinRoomPrivate.isEnabled = true;
			panelInputPassword.labelJoinRoom.color = Color.white;
		}
		else {
			panelInputPassword.buttonJoinRoomPrivate.isEnabled = false;
			panelInputPassword.labelJoinRoom.color = Color.gray;
		}
	}

	// 기본 모드는 DM으로 고정
	public void UpdateSelectMode() {
		roomProperties["gm"] = 101;
	}

	// 선택된 맵 데이터 저장
	public void UpdateSelectWorld() {

		// Each carousel child's name must be an integer map index, or int.Parse throws every
		// frame.
		int mapIdx = int.Parse(root.centeredObject.name);

		if(lastMapIdx == mapIdx) 
		{
			return;
		}

		lastMapIdx = mapIdx;

		if(mapIdx == 20000)
		{
			// Random.Range with ints excludes the upper bound, so this picks 20001 to 20004. The
			// pick is made once when 20000 becomes centered, not again per room.
			int randomMap = 20000 + Random.Range(1, 5);
			roomProperties["map"] = randomMap;
		}
		else if(mapIdx == 20001) 
		{
			roomProperties["map"] = 20001;
		}
		else if (mapIdx == 20002) 
		{
			roomProperties["map"] = 20002;
		}
		else if (mapIdx == 20003) 
		{
			roomProperties["map"] = 20003;
		}
		else if (mapIdx == 20004) 
		{
			roomProperties["map"] = 20004;
		}
	}

	/// <summary>
	/// Unknown names fall through and do nothing. Back and Cancel both disconnect and return to the
	/// main scene.
	/// </summary>
	public void LobbyButton(string buttonName) {
		switch (buttonName) {
			case "Button_Refresh" :
				EventRefresh();
				break;
			case "Button_CreateRoom" :
				EventCreateRoom();
				break;
			case "Button_JoinRoom" :
				EventJoinRoom();
				break;
			case "Button_JoinRoomPrivate" :
				EventJoinRoomPrivate();
				break;
			case "Button_Join" :
				EventJoinRoomRandom();
				break;
			case "Button_Back" :
				EventDisconnectLobby();
				break;
			case "Button_Cancel" :
				EventDisconnectLobby();
				break;
		}
	}
}
