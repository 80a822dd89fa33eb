// Stands in for PUN classic's PhotonNetwork (the client API): offline mode with one local player, and a plain in-process "server" (PhotonLocalServer) for the online calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The PUN client. Offline (offlineMode = true) every call acts at once, as PUN does: CreateRoom/JoinRoom make
/// a local room with the local player as master client and send OnCreatedRoom/OnJoinedRoom; RPCs run
/// locally. Online the calls go to <see cref="PhotonLocalServer"/> in this process and their callbacks arrive
/// later, from a per-frame pump (PhotonHandler on a DontDestroyOnLoad object), never inside the call.
/// Callbacks are sent by name (SendMessage) to the GameObjects of all active MonoBehaviours.
/// </summary>
public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;

	// ---- settings -----------------------------------------------------------------------------------
	public static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();
	public static bool UsePrefabCache = true;
	public static bool InstantiateInRoomOnly = true;
	public static bool autoCleanUpPlayerObjects = true;

	public static bool automaticallySyncScene { get; set; }
	public static bool autoJoinLobby { get; set; }
	/// <summary>While false, queued online callbacks wait.</summary>
	public static bool isMessageQueueRunning { get; set; }

	// ---- session state ------------------------------------------------------------------------------
	static bool isOfflineMode;
	static ConnectionState state = ConnectionState.Disconnected;
	static bool insideLobbyField;
	static Room currentRoom;
	static bool joiningRoom;
	static bool leavingRoom;
	static int session;
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, string.Empty);

	// ---- views --------------------------------------------------------------------------------------
	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static readonly HashSet<int> manuallyAllocatedViewIds = new HashSet<int>();
	static readonly Dictionary<int, GameObject> instantiatedObjects = new Dictionary<int, GameObject>();
	static int lastUsedViewSubId;
	static int lastUsedViewSubIdStatic;

	// ---- the pump -----------------------------------------------------------------------------------
	static readonly Queue<Action> pending = new Queue<Action>();
	static PhotonHandler handler;

	static PhotonNetwork()
	{
		autoJoinLobby = true;
		isMessageQueueRunning = true;
	}

	// =================================================================================================
	// Connection
	// =================================================================================================

	/// <summary>
	/// Offline mode: no server; rooms are local. Turning it on sends OnConnectedToMaster; turning it off
	/// drops the offline room. It cannot be turned on while connected to the server.
	/// </summary>
	public static bool offlineMode
	{
		get { return isOfflineMode; }
		set
		{
			if (value == isOfflineMode) return;
			if (value && state != ConnectionState.Disconnected)
			{
				Debug.LogError("Can't start OFFLINE mode while connected!");
				return;
			}
			isOfflineMode = value;
			currentRoom = null;
			localPlayer.ChangeID(-1);
			if (value) SendMonoMessage("OnConnectedToMaster");
		}
	}

	public static bool connected
	{
		get { return isOfflineMode || state == ConnectionState.Connected; }
	}

	public static ConnectionState connectionState
	{
		get { return isOfflineMode ? ConnectionState.Connected : state; }
	}

	public static bool insideLobby
	{
		get { return !isOfflineMode && insideLobbyField; }
	}

	/// <summary>Connects to the (in-process) server; OnConnectedToPhoton and OnJoinedLobby (or OnConnectedToMaster) follow.</summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != ConnectionState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		if (isOfflineMode)
		{
			offlineMode = false;
			Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
		}

		state = ConnectionState.Connecting;
		session++;
		Enqueue(() =>
		{
			state = ConnectionState.Connected;
			SendMonoMessage("OnConnectedToPhoton");
			ArriveOnMaster();
		});
		return true;
	}

	/// <summary>Offline: leaves offline mode at once (OnDisconnectedFromPhoton). Online: leaves the room (OnLeftRoom) and disconnects (OnDisconnectedFromPhoton) on the next pump.</summary>
	public static void Disconnect()
	{
		Disconnect(false);
	}

	/// <summary>Host: the connection to the server drops (online only): OnConnectionFail, then as Disconnect.</summary>
	public static void StandInConnectionLost()
	{
		if (!isOfflineMode) Disconnect(true);
	}

	static void Disconnect(bool failed)
	{
		if (isOfflineMode)
		{
			offlineMode = false;
			state = ConnectionState.Disconnected;
			SendMonoMessage("OnDisconnectedFromPhoton");
			return;
		}
		if (state == ConnectionState.Disconnected || state == ConnectionState.Disconnecting) return;

		Room wasIn = currentRoom;
		if (wasIn != null && !leavingRoom) PhotonLocalServer.Leave(wasIn, localPlayer);
		state = ConnectionState.Disconnecting;
		session++;
		pending.Clear();
		Enqueue(() =>
		{
			bool leftRoom = currentRoom != null;
			if (leftRoom) LeftRoomCleanup();
			insideLobbyField = false;
			joiningRoom = false;
			leavingRoom = false;
			state = ConnectionState.Disconnected;
			if (failed) SendMonoMessage("OnConnectionFail");
			if (leftRoom) SendMonoMessage("OnLeftRoom");
			SendMonoMessage("OnDisconnectedFromPhoton");
		});
	}

	/// <summary>After connecting or leaving a room: into the lobby (autoJoinLobby) or just on the master server.</summary>
	static void ArriveOnMaster()
	{
		if (autoJoinLobby)
		{
			insideLobbyField = true;
			SendMonoMessage("OnJoinedLobby");
		}
		else
		{
			SendMonoMessage("OnConnectedToMaster");
		}
	}

	// =================================================================================================
	// Players, rooms, time
	// =================================================================================================

	public static PhotonPlayer player { get { return localPlayer; } }

	public static Room room { get { return currentRoom; } }

	public static bool inRoom { get { return currentRoom != null; } }

	public static PhotonPlayer masterClient
	{
		get
		{
			if (currentRoom == null) return isOfflineMode ? localPlayer : null;
			PhotonPlayer master;
			return currentRoom.players.TryGetValue(currentRoom.masterClientId, out master) ? master : null;
		}
	}

	public static bool isMasterClient
	{
		get
		{
			if (isOfflineMode) return true;
			return currentRoom != null && currentRoom.masterClientId == localPlayer.ID;
		}
	}

	/// <summary>The players of the room in actor order (the local player alone outside a room).</summary>
	public static PhotonPlayer[] playerList
	{
		get { return currentRoom != null ? currentRoom.PlayerArray : new PhotonPlayer[] { localPlayer }; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get
		{
			if (currentRoom == null) return new PhotonPlayer[0];
			return currentRoom.PlayerArray.Where(p => p != localPlayer).ToArray();
		}
	}

	/// <summary>Seconds (Time.time).</summary>
	public static double time
	{
		get { return Time.time; }
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		if (currentRoom != null)
		{
			PhotonPlayer found;
			return currentRoom.players.TryGetValue(id, out found) ? found : null;
		}
		return id == localPlayer.ID ? localPlayer : null;
	}

	/// <summary>The rooms the lobby lists (online only).</summary>
	public static RoomInfo[] GetRoomList()
	{
		if (isOfflineMode || state != ConnectionState.Connected) return new RoomInfo[0];
		return PhotonLocalServer.ListRooms();
	}

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	/// <summary>
	/// Offline: enters a local room at once (OnCreatedRoom, OnJoinedRoom). Online: the server makes the room
	/// (a null name gets a generated one; a taken name fails with OnPhotonCreateRoomFailed) and the client
	/// leaves the lobby and enters it: OnLeftLobby, OnCreatedRoom, OnJoinedRoom.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (isOfflineMode)
		{
			if (currentRoom != null)
			{
				Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
				return false;
			}
			EnterOfflineRoom(roomName, roomOptions, true);
			return true;
		}
		if (!ReadyOnMaster("CreateRoom")) return false;

		joiningRoom = true;
		Enqueue(() =>
		{
			joiningRoom = false;
			short code;
			string message;
			Room created = PhotonLocalServer.CreateRoom(roomName, roomOptions, localPlayer, out code, out message);
			if (created == null)
			{
				SendMonoMessage("OnPhotonCreateRoomFailed", code, message);
				return;
			}
			EnterRoom(created, true);
		});
		return true;
	}

	/// <summary>Offline: enters a local room at once. Online: joins the named room (missing, full or closed: OnPhotonJoinRoomFailed).</summary>
	public static bool JoinRoom(string roomName)
	{
		if (isOfflineMode)
		{
			if (currentRoom != null)
			{
				Debug.LogError("JoinRoom failed. In offline mode you still have to leave a room to enter another.");
				return false;
			}
			EnterOfflineRoom(roomName, null, true);
			return true;
		}
		if (string.IsNullOrEmpty(roomName))
		{
			Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
			return false;
		}
		if (!ReadyOnMaster("JoinRoom")) return false;

		joiningRoom = true;
		Enqueue(() =>
		{
			joiningRoom = false;
			short code;
			string message;
			Room joined = PhotonLocalServer.JoinRoom(roomName, localPlayer, out code, out message);
			if (joined == null)
			{
				SendMonoMessage("OnPhotonJoinRoomFailed", code, message);
				return;
			}
			EnterRoom(joined, false);
		});
		return true;
	}

	/// <summary>
	/// Offline: enters a local room at once. Online: joins an open, visible, not full room whose properties
	/// equal every expected one (and whose maxPlayers matches unless 0); none: OnPhotonRandomJoinFailed.
	/// </summary>
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
	{
		if (isOfflineMode)
		{
			if (currentRoom != null)
			{
				Debug.LogError("JoinRandomRoom failed. In offline mode you still have to leave a room to enter another.");
				return false;
			}
			EnterOfflineRoom("offline room", null, true);
			return true;
		}
		if (!ReadyOnMaster("JoinRandomRoom")) return false;

		Hashtable expected = expectedCustomRoomProperties != null ? (Hashtable)expectedCustomRoomProperties.Clone() : new Hashtable();
		joiningRoom = true;
		Enqueue(() =>
		{
			joiningRoom = false;
			Room joined = PhotonLocalServer.JoinRandomRoom(expected, expectedMaxPlayers, localPlayer);
			if (joined == null)
			{
				SendMonoMessage("OnPhotonRandomJoinFailed", PhotonLocalServer.NoRandomMatchFound, "No match found");
				return;
			}
			EnterRoom(joined, false);
		});
		return true;
	}

	/// <summary>
	/// Offline: drops the room and sends OnLeftRoom at once. Online: the server lets the player go; on the
	/// next pump the instantiated objects are cleaned up and OnLeftRoom is sent, and on the one after the
	/// client is back in the lobby (OnJoinedLobby).
	/// </summary>
	public static bool LeaveRoom()
	{
		if (isOfflineMode)
		{
			currentRoom = null;
			SendMonoMessage("OnLeftRoom");
			return true;
		}
		if (currentRoom == null || leavingRoom)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + connectionState);
			return false;
		}

		PhotonLocalServer.Leave(currentRoom, localPlayer);
		leavingRoom = true;
		Enqueue(() =>
		{
			leavingRoom = false;
			LeftRoomCleanup();
			SendMonoMessage("OnLeftRoom");
			Enqueue(() =>
			{
				if (state == ConnectionState.Connected && currentRoom == null && !insideLobbyField) ArriveOnMaster();
			});
		});
		return true;
	}

	static bool ReadyOnMaster(string operation)
	{
		if (state != ConnectionState.Connected || currentRoom != null || joiningRoom || leavingRoom)
		{
			Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		return true;
	}

	static void EnterOfflineRoom(string roomName, RoomOptions roomOptions, bool createdRoom)
	{
		var offlineRoom = new Room(roomName, roomOptions);
		offlineRoom.AddPlayer(localPlayer);
		currentRoom = offlineRoom;
		if (createdRoom) SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
	}

	static void EnterRoom(Room joined, bool created)
	{
		bool wasInLobby = insideLobbyField;
		insideLobbyField = false;
		currentRoom = joined;
		if (wasInLobby) SendMonoMessage("OnLeftLobby");
		if (created) SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
	}

	/// <summary>The client side of leaving a room: instantiated objects go, the local actor number is dropped.</summary>
	static void LeftRoomCleanup()
	{
		if (autoCleanUpPlayerObjects)
		{
			foreach (GameObject go in instantiatedObjects.Values.ToList())
			{
				if (go != null) UnityEngine.Object.Destroy(go);
			}
			instantiatedObjects.Clear();
		}
		currentRoom = null;
		localPlayer.ChangeID(-1);
	}

	// =================================================================================================
	// Scenes and objects
	// =================================================================================================

	/// <summary>Loads the scene (Application.LoadLevel). The master of a room with automaticallySyncScene notes it in the room ("curScn").</summary>
	public static void LoadLevel(string levelName)
	{
		if (automaticallySyncScene && currentRoom != null && isMasterClient)
		{
			currentRoom.SetCustomProperties(new Hashtable() { { "curScn", levelName } });
		}
		Application.LoadLevel(levelName);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	/// <summary>
	/// Copies the prefab (PrefabCache when UsePrefabCache, else Resources.Load, which then fills the cache),
	/// owned by the local player: each PhotonView gets a new viewID, and the owner, instantiationId (the first
	/// viewID) and instantiationData are in place before the copy's Awake. Then OnPhotonInstantiate is sent
	/// to the copy. Needs a room.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!connected || (InstantiateInRoomOnly && !inRoom))
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionState: " + connectionState);
			return null;
		}
		return InstantiateFor(localPlayer, prefabName, position, rotation, data, null);
	}

	/// <summary>The copy made for owner, with the given viewIDs (new local ones when null).</summary>
	static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data, int[] viewIDs)
	{
		GameObject prefab = LoadPrefab(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}

		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		if (prefabViews.Length == 0)
		{
			Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
			return null;
		}

		if (viewIDs == null)
		{
			viewIDs = new int[prefabViews.Length];
			for (int i = 0; i < viewIDs.Length; i++) viewIDs[i] = AllocateViewID(owner.ID);
		}
		int instantiationId = viewIDs[0];

		// As PUN does: the prefab's views carry the new IDs while it is copied, so the copy has them at Awake.
		int[] savedViewIds = new int[prefabViews.Length];
		int[] savedInstIds = new int[prefabViews.Length];
		object[][] savedData = new object[prefabViews.Length][];
		for (int i = 0; i < prefabViews.Length; i++)
		{
			savedViewIds[i] = prefabViews[i].viewID;
			savedInstIds[i] = prefabViews[i].instantiationId;
			savedData[i] = prefabViews[i].instantiationData;
			prefabViews[i].SetRaw(viewIDs[i], instantiationId, data);
		}

		GameObject go;
		try
		{
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		}
		finally
		{
			for (int i = 0; i < prefabViews.Length; i++)
			{
				prefabViews[i].SetRaw(savedViewIds[i], savedInstIds[i], savedData[i]);
			}
		}

		PhotonView[] copyViews = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < copyViews.Length && i < viewIDs.Length; i++)
		{
			copyViews[i].instantiationId = instantiationId;
			copyViews[i].instantiationData = data;
			copyViews[i].viewID = viewIDs[i];
		}
		foreach (int id in viewIDs) manuallyAllocatedViewIds.Remove(id);

		instantiatedObjects[instantiationId] = go;
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	static GameObject LoadPrefab(string prefabName)
	{
		GameObject prefab = null;
		if (!UsePrefabCache || !PrefabCache.TryGetValue(prefabName, out prefab) || prefab == null)
		{
			prefab = Resources.Load<GameObject>(prefabName);
			if (UsePrefabCache && prefab != null) PrefabCache[prefabName] = prefab;
		}
		return prefab;
	}

	/// <summary>Destroys an object made by PhotonNetwork.Instantiate (the owner's or, for a scene view, the master's).</summary>
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because it is null.");
			return;
		}
		PhotonView[] targetViews = targetGo.GetComponentsInChildren<PhotonView>(true);
		if (targetViews.Length == 0)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo.name);
			return;
		}
		PhotonView viewZero = targetViews[0];
		if (inRoom)
		{
			if (!viewZero.isMine)
			{
				Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + viewZero);
				return;
			}
			if (viewZero.instantiationId < 1)
			{
				Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + viewZero + ". Not Destroying GameObject or PhotonViews!");
				return;
			}
		}
		instantiatedObjects.Remove(viewZero.instantiationId);
		UnityEngine.Object.Destroy(targetGo);
	}

	/// <summary>Destroys the objects the player instantiated (and still owns). The master may do it for anyone.</summary>
	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
	{
		if (targetPlayer == null)
		{
			Debug.LogError("DestroyPlayerObjects() failed, cause parameter 'targetPlayer' was null.");
			return;
		}
		DestroyPlayerObjects(targetPlayer.ID);
	}

	public static void DestroyPlayerObjects(int targetPlayerId)
	{
		if (!isMasterClient && targetPlayerId != localPlayer.ID)
		{
			Debug.LogError("DestroyPlayerObjects() failed, cause players can only destroy their own GameObjects. A Master Client can destroy anyone's. This is master: " + isMasterClient);
			return;
		}
		DestroyObjectsOf(targetPlayerId);
	}

	static void DestroyObjectsOf(int targetPlayerId)
	{
		foreach (KeyValuePair<int, GameObject> entry in instantiatedObjects.ToList())
		{
			GameObject go = entry.Value;
			if (go == null)
			{
				instantiatedObjects.Remove(entry.Key);
				continue;
			}
			PhotonView view = go.GetComponent<PhotonView>();
			if (view != null && view.ownerId == targetPlayerId)
			{
				instantiatedObjects.Remove(entry.Key);
				UnityEngine.Object.Destroy(go);
			}
		}
	}

	// =================================================================================================
	// Remote players: the other devices in a room, played by the host (PhotonLocalServer.JoinRemote)
	// =================================================================================================

	/// <summary>Another device in the local player's room joined (OnPhotonPlayerConnected on the next pump).</summary>
	internal static void OtherJoined(Room room, PhotonPlayer player)
	{
		Enqueue(() => { if (currentRoom == room) SendMonoMessage("OnPhotonPlayerConnected", player); });
	}

	/// <summary>Another device left the local player's room: on the next pump its objects go, then
	/// OnMasterClientSwitched (when it was the master) and OnPhotonPlayerDisconnected.</summary>
	internal static void OtherLeft(Room room, PhotonPlayer player, PhotonPlayer newMaster)
	{
		Enqueue(() =>
		{
			if (currentRoom != room) return;
			if (autoCleanUpPlayerObjects) DestroyObjectsOf(player.ID);
			if (newMaster != null) SendMonoMessage("OnMasterClientSwitched", newMaster);
			SendMonoMessage("OnPhotonPlayerDisconnected", player);
		});
	}

	/// <summary>
	/// A remote player's PhotonNetwork.Instantiate: that device picks the viewIDs (returned: the first is the
	/// object's) and the copy, owned by it, arrives here on the next pump while this client is in its room.
	/// </summary>
	public static int RemoteInstantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		GameObject prefab = LoadPrefab(prefabName);
		int[] viewIDs = new int[prefab.GetComponentsInChildren<PhotonView>(true).Length];
		for (int i = 0; i < viewIDs.Length; i++) viewIDs[i] = AllocateViewID(owner.ID);
		Room room = PhotonLocalServer.RoomOf(owner);
		Enqueue(() => { if (currentRoom == room) InstantiateFor(owner, prefabName, position, rotation, data, viewIDs); });
		return viewIDs[0];
	}

	/// <summary>A remote player's PhotonNetwork.Destroy of its object: gone here on the next pump.</summary>
	public static void RemoteDestroy(PhotonPlayer owner, int viewID)
	{
		Enqueue(() =>
		{
			PhotonView view = FindView(viewID);
			if (view == null || view.ownerId != owner.ID) return;
			instantiatedObjects.Remove(view.instantiationId);
			UnityEngine.Object.Destroy(view.gameObject);
		});
	}

	/// <summary>An RPC a remote player sends through the view: on the next pump it reaches every other player
	/// of its room (MasterClient: the master only; AllViaServer: the sender too, which runs All at once itself).</summary>
	public static void RemoteRPC(PhotonPlayer sender, int viewID, string methodName, PhotonTargets target, params object[] parameters)
	{
		Room room = PhotonLocalServer.RoomOf(sender);
		if (room == null) return;
		bool echo = target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer;
		foreach (PhotonPlayer receiver in room.PlayerArray)
		{
			if ((receiver != sender || echo) && (target != PhotonTargets.MasterClient || receiver.ID == room.masterClientId)) Deliver(room, receiver, sender, viewID, methodName, parameters, false);
		}
	}

	/// <summary>An RPC a remote player sends through the view to one player of its room.</summary>
	public static void RemoteRPC(PhotonPlayer sender, int viewID, string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		Room room = PhotonLocalServer.RoomOf(sender);
		if (room != null) Deliver(room, targetPlayer, sender, viewID, methodName, parameters, true);
	}

	static void Deliver(Room room, PhotonPlayer receiver, PhotonPlayer sender, int viewID, string methodName, object[] parameters, bool alone)
	{
		Enqueue(() =>
		{
			if (receiver != localPlayer) PhotonLocalServer.ToRemote(receiver, FindView(viewID), methodName, parameters, alone);
			else if (currentRoom == room) ExecuteRpc(FindView(viewID), methodName, parameters, sender);
		});
	}

	/// <summary>
	/// The remote players' observed views: each owner's device sends its object's state every frame. A
	/// remote player's object stands where its copy here is, so the state sent is the copy's own.
	/// </summary>
	public static void SerializeRemoteViews()
	{
		if (currentRoom == null || isOfflineMode) return;
		foreach (PhotonView view in views.Values.ToList())
		{
			if (view == null || view.observed == null || view.ownerId == localPlayer.ID || !view.isOwnerActive || !view.gameObject.activeInHierarchy) continue;
			MethodInfo method = view.observed.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) continue;
			var info = new PhotonMessageInfo();
			var sent = new PhotonStream(true, null);
			method.Invoke(view.observed, new object[] { sent, info });
			method.Invoke(view.observed, new object[] { new PhotonStream(false, sent.ToArray()), info });
		}
	}

	// =================================================================================================
	// View IDs
	// =================================================================================================

	/// <summary>A free viewID for the local player.</summary>
	public static int AllocateViewID()
	{
		return AllocateViewID(localPlayer.ID);
	}

	/// <summary>A free scene viewID (below 1000); only the master client may allocate one (else -1).</summary>
	public static int AllocateSceneViewID()
	{
		if (!isMasterClient)
		{
			Debug.LogError("Only the Master Client can AllocateSceneViewID(). Check PhotonNetwork.isMasterClient!");
			return -1;
		}
		return AllocateViewID(0);
	}

	/// <summary>The next sub id (after the last one handed out) whose viewID is neither registered nor allocated.</summary>
	static int AllocateViewID(int ownerId)
	{
		int offset = ownerId * MAX_VIEW_IDS;
		int subId = ownerId == 0 ? lastUsedViewSubIdStatic : lastUsedViewSubId;
		for (int i = 0; i < MAX_VIEW_IDS; i++)
		{
			subId = (subId + 1) % MAX_VIEW_IDS;
			if (subId == 0) continue;
			int newViewId = offset + subId;
			if (FindView(newViewId) == null && !manuallyAllocatedViewIds.Contains(newViewId))
			{
				if (ownerId == 0) lastUsedViewSubIdStatic = subId;
				else lastUsedViewSubId = subId;
				manuallyAllocatedViewIds.Add(newViewId);
				return newViewId;
			}
		}
		throw new Exception(string.Format("AllocateViewID() failed. User {0} is out of subIds, as all viewIDs are used.", ownerId));
	}

	internal static void RegisterView(PhotonView view)
	{
		int id = view.viewID;
		if (id == 0) return;
		PhotonView listed;
		if (views.TryGetValue(id, out listed) && listed != null && !ReferenceEquals(listed, view))
		{
			Debug.LogWarning(string.Format("PhotonView ID duplicate found: {0}. New: {1} old: {2}. The new one replaces the old one.", id, view, listed));
		}
		views[id] = view;
		manuallyAllocatedViewIds.Remove(id);
	}

	internal static void UnregisterView(PhotonView view)
	{
		PhotonView listed;
		if (views.TryGetValue(view.viewID, out listed) && ReferenceEquals(listed, view)) views.Remove(view.viewID);
	}

	internal static PhotonView FindView(int viewID)
	{
		PhotonView view;
		if (views.TryGetValue(viewID, out view))
		{
			if (view != null) return view;
			views.Remove(viewID);
		}
		return null;
	}

	// =================================================================================================
	// RPCs
	// =================================================================================================

	static readonly Dictionary<Type, List<MethodInfo>> rpcMethodCache = new Dictionary<Type, List<MethodInfo>>();

	/// <summary>
	/// All (and AllBuffered) runs at once here; AllViaServer runs here on the next pump (offline at once);
	/// MasterClient runs here when this client is the master; Others never runs here. Outside a room
	/// nothing is sent.
	/// </summary>
	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (parameters == null) parameters = new object[0];
		if (currentRoom == null)
		{
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}

		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				ExecuteRpc(view, methodName, parameters, localPlayer);
				PhotonLocalServer.SendRpcToOthers(currentRoom, view, methodName, parameters, localPlayer);
				break;
			case PhotonTargets.Others:
			case PhotonTargets.OthersBuffered:
				PhotonLocalServer.SendRpcToOthers(currentRoom, view, methodName, parameters, localPlayer);
				break;
			case PhotonTargets.MasterClient:
				if (isMasterClient) ExecuteRpc(view, methodName, parameters, localPlayer);
				else PhotonLocalServer.SendRpcTo(currentRoom, masterClient, view, methodName, parameters, localPlayer);
				break;
			case PhotonTargets.AllViaServer:
			case PhotonTargets.AllBufferedViaServer:
				if (isOfflineMode)
				{
					ExecuteRpc(view, methodName, parameters, localPlayer);
				}
				else
				{
					PhotonPlayer sender = localPlayer;
					Enqueue(() =>
					{
						if (view != null) ExecuteRpc(view, methodName, parameters, sender);
					});
					PhotonLocalServer.SendRpcToOthers(currentRoom, view, methodName, parameters, localPlayer);
				}
				break;
		}
	}

	/// <summary>Runs the RPC here when the target is the local player, else hands it to the server for that player.</summary>
	internal static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, object[] parameters)
	{
		if (parameters == null) parameters = new object[0];
		if (currentRoom == null)
		{
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		if (targetPlayer == null)
		{
			Debug.LogError("RPC \"" + methodName + "\" on " + view + " was sent to a null player (the view has no owner in the room). Not sent.");
			return;
		}
		if (targetPlayer == localPlayer || targetPlayer.isLocal) ExecuteRpc(view, methodName, parameters, localPlayer);
		else PhotonLocalServer.SendRpcTo(currentRoom, targetPlayer, view, methodName, parameters, localPlayer);
	}

	/// <summary>
	/// Calls every [PunRPC] method of that name (any access) on the MonoBehaviours of the view's GameObject
	/// whose parameters fit the arguments (null fits a reference type), with a PhotonMessageInfo appended
	/// when the method takes one last. An exception in the method reaches the caller.
	/// </summary>
	public static void ExecuteRpc(PhotonView view, string methodName, object[] parameters, PhotonPlayer sender)
	{
		if (view == null)
		{
			Debug.LogWarning("Received RPC \"" + methodName + "\" for a PhotonView that does not exist (any more).");
			return;
		}
		if (parameters == null) parameters = new object[0];

		var info = new PhotonMessageInfo();
		bool nameFound = false;
		int calls = 0;
		foreach (UnityEngine.MonoBehaviour behaviour in view.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (behaviour == null) continue;
			foreach (MethodInfo method in RpcMethods(behaviour.GetType()))
			{
				if (method.Name != methodName) continue;
				nameFound = true;
				object[] callArgs = FitArguments(method.GetParameters(), parameters, info);
				if (callArgs == null) continue;
				calls++;
				try
				{
					method.Invoke(behaviour, callArgs);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				}
			}
		}

		if (calls == 0)
		{
			string argTypes = string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name).ToArray());
			if (nameFound)
			{
				Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s): " + argTypes);
			}
			else
			{
				Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) property! Args: " + argTypes);
			}
		}
	}

	static List<MethodInfo> RpcMethods(Type type)
	{
		List<MethodInfo> methods;
		if (rpcMethodCache.TryGetValue(type, out methods)) return methods;

		methods = new List<MethodInfo>();
		var seen = new HashSet<MethodInfo>();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!method.IsDefined(typeof(PunRPC), true)) continue;
				if (!seen.Add(method.GetBaseDefinition())) continue;
				methods.Add(method);
			}
		}
		rpcMethodCache[type] = methods;
		return methods;
	}

	static object[] FitArguments(ParameterInfo[] formal, object[] args, PhotonMessageInfo info)
	{
		int n = args.Length;
		bool withInfo = formal.Length == n + 1 && formal[n].ParameterType == typeof(PhotonMessageInfo);
		if (formal.Length != n && !withInfo) return null;
		for (int i = 0; i < n; i++)
		{
			Type type = formal[i].ParameterType;
			object arg = args[i];
			if (arg == null)
			{
				if (type.IsValueType && Nullable.GetUnderlyingType(type) == null) return null;
			}
			else if (!type.IsInstanceOfType(arg))
			{
				return null;
			}
		}
		if (!withInfo) return args;
		object[] callArgs = new object[n + 1];
		Array.Copy(args, callArgs, n);
		callArgs[n] = info;
		return callArgs;
	}

	// =================================================================================================
	// Callbacks and the pump
	// =================================================================================================

	/// <summary>Sends a callback by name to the GameObjects of all active MonoBehaviours (one argument as is, several as object[]).</summary>
	public static void SendMonoMessage(string methodName, params object[] parameters)
	{
		var targets = new List<GameObject>();
		var seen = new HashSet<GameObject>();
		foreach (UnityEngine.MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
		{
			if (behaviour == null) continue;
			GameObject go = behaviour.gameObject;
			if (seen.Add(go)) targets.Add(go);
		}

		bool noArgument = parameters == null || parameters.Length == 0;
		object callParameter = noArgument ? null : (parameters.Length == 1 ? parameters[0] : parameters);
		foreach (GameObject go in targets)
		{
			if (go == null) continue;
			if (noArgument) go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(methodName, callParameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Queues an online callback for the next pump (PhotonHandler.Update). Dropped when the session ends (Disconnect).</summary>
	internal static void Enqueue(Action action)
	{
		int mySession = session;
		pending.Enqueue(() =>
		{
			if (mySession == session) action();
		});
		if (handler == null)
		{
			var go = new GameObject("PhotonMono");
			handler = go.AddComponent<PhotonHandler>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
	}

	/// <summary>Runs the callbacks queued before this call (those they queue wait for the next pump).</summary>
	public static void DispatchPending()
	{
		if (!isMessageQueueRunning) return;
		int count = pending.Count;
		for (int i = 0; i < count && pending.Count > 0; i++)
		{
			pending.Dequeue()();
		}
	}

	/// <summary>Test/host hook: back to a fresh client (disconnected, not offline, no room, a new local player) and an empty server.</summary>
	public static void StandInReset()
	{
		session++;
		pending.Clear();
		isOfflineMode = false;
		state = ConnectionState.Disconnected;
		insideLobbyField = false;
		currentRoom = null;
		joiningRoom = false;
		leavingRoom = false;
		localPlayer = new PhotonPlayer(true, -1, string.Empty);
		views.Clear();
		manuallyAllocatedViewIds.Clear();
		instantiatedObjects.Clear();
		lastUsedViewSubId = 0;
		lastUsedViewSubIdStatic = 0;
		PrefabCache.Clear();
		UsePrefabCache = true;
		automaticallySyncScene = false;
		autoJoinLobby = true;
		isMessageQueueRunning = true;
		PhotonLocalServer.Reset();
	}
}

/// <summary>PUN's per-frame pump: the remote players' views are synchronised before the frame's Updates, the
/// queued online callbacks delivered after them. Lives on "PhotonMono" (DontDestroyOnLoad).</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.SerializeRemoteViews();
	}

	void LateUpdate()
	{
		PhotonNetwork.DispatchPending();
	}
}
