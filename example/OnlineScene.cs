// The online team mode: the lobby scene (MultiPlay_Lobby) with its room-row prefab, the four map scenes (the
// match objects every stage has, plus the team match's panels, spawn points and scene views), and the remote
// players the host plays for the `remote` command.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static partial class Scenes
{
	static GameObject roomRow, leaderRow, messageServer, messageKill;

	static partial void RegisterOnline()
	{
		Engine.RegisterScene("MultiPlay_Lobby", Lobby);
		foreach (string map in new[] { "WareHouse", "SupplyDepot", "Victorini", "Overpass" }) Engine.RegisterScene(map, () => MapObjects());
		Engine.Build(OnlinePrefabs);
		remotes.Clear();
		hits.Clear();
		PhotonLocalServer.RemoteRpc = RemoteGot;
	}

	static void OnlinePrefabs()
	{
		// a row of the room list: name, mode, map, players, the lock of a password; tapped to select it
		RoomPrefab row = Obj<RoomPrefab>("RoomRow");
		row.roomName = Obj<UILabel>("Label_RoomName", row.transform);
		row.gameMode = Obj<UILabel>("Label_GameMode", row.transform);
		row.map = Obj<UILabel>("Label_Map", row.transform);
		row.player = Obj<UILabel>("Label_Player", row.transform);
		row.open = Obj<UISprite>("Sprite_Lock", row.transform);
		row.open.spriteName = "Lock";
		row.gameObject.AddComponent<UIEventTrigger>();
		row.gameObject.AddComponent<BoxCollider>();
		Obj<UISprite>("Background", row.transform).spriteName = "btn_bar";
		roomRow = Engine.RegisterPrefab("MultiPlay/RoomRow", row.gameObject);

		// a player's row of the scoreboard
		LeaderUserData user = Obj<LeaderUserData>("LeaderRow");
		user.rank = Obj<UISprite>("Sprite_Rank", user.transform);
		user.userName = Obj<UILabel>("Label_Name", user.transform);
		user.kill = Obj<UILabel>("Label_Kill", user.transform);
		user.death = Obj<UILabel>("Label_Death", user.transform);
		user.getGold = Obj<UILabel>("Label_Gold", user.transform);
		user.getExp = Obj<UILabel>("Label_Exp", user.transform);
		leaderRow = Engine.RegisterPrefab("MultiPlay/LeaderRow", user.gameObject);

		// the system messages: "X Connected" / "X Left Room", and a kill (killer, weapon mark, victim)
		SystemMessageServer server = Obj<SystemMessageServer>("MessageServer");
		server.message = Obj<UILabel>("Label_Message", server.transform);
		messageServer = Engine.RegisterPrefab("MultiPlay/MessageServer", server.gameObject);
		SystemMessageKill kill = Obj<SystemMessageKill>("MessageKill");
		kill.from = Obj<UILabel>("Label_From", kill.transform);
		kill.weapon = Obj<UISprite>("Sprite_Weapon", kill.transform);
		kill.to = Obj<UILabel>("Label_To", kill.transform);
		kill.teamNameColor = new[] { Color.white, Color.red, new Color(0, 0, 1) };
		messageKill = Engine.RegisterPrefab("MultiPlay/MessageKill", kill.gameObject);

		// a teammate's rank and name over its head
		HUDPlayerName plate = Obj<HUDPlayerName>("PlayerName");
		plate.spriteRank = Obj<UISprite>("Sprite_Rank", plate.transform);
		plate.labelName = Obj<UILabel>("Label_Name", plate.transform);
		Resources.Load<GameObject>("Player").GetComponent<MultiPlayUserInfo>().prefab = Engine.RegisterPrefab("MultiPlay/PlayerName", plate.gameObject);
	}

	// ---------------------------------------------------------------- MultiPlay_Lobby
	public static void Lobby()
	{
		Transform root = Obj("UI Root").transform;
		MultiPlayLobbyManager lobby = Obj<MultiPlayLobbyManager>("_LobbyManager", root);

		// connecting: the state, and the way back
		lobby.panelLoading = Off(Obj("Panel_Loading", root));
		lobby.labelLoading = Obj<UILabel>("Label_Loading", lobby.panelLoading.transform);
		Button("Button_Cancel", lobby.panelLoading.transform, lobby, "LobbyButton", "Button_Cancel");

		// the lobby: the map carousel (a tapped map is centred), quick join, the room list, a new room, back
		Transform panel = (lobby.panelLobby.panel = Obj("Panel_Lobby", root)).transform;
		lobby.root = Obj<UICenterOnChild>("Grid_Map", Obj("Panel_Map", panel).transform);
		for (int i = 0; i < 5; i++)
		{
			UIButton map = Button((20000 + i).ToString(), lobby.root.transform, null, null);
			map.transform.localPosition = new Vector3(300 * i, 0, 0);
			map.onClick.Add(Ev(lobby.root, "CenterOn", map.transform));
		}
		Button("Button_Join", panel, lobby, "LobbyButton", "Button_Join");
		Button("Button_Back", panel, lobby, "LobbyButton", "Button_Back").gameObject.AddComponent<AndroidKeyButton>();

		MultiPlayLobbyManager.PanelCreateRoom create = lobby.panelCreateRoom;
		create.panel = Off(Obj("Panel_CreateRoom", root));
		Transform c = create.panel.transform;
		create.roomName = Input("Input_RoomName", c);
		create.password = Input("Input_Password", c);
		create.maxPlayer = Choice("Popup_MaxPlayer", c, "8", "6", "4", "2");
		create.gameTime = Choice("Popup_GameTime", c, "5", "10", "3");
		Button("Button_CreateRoom", c, lobby, "LobbyButton", "Button_CreateRoom");
		Button("Button_Close", c, lobby, "HideObject", create.panel);
		Button("Button_Create", panel, lobby, "ShowObject", create.panel);

		MultiPlayLobbyManager.PanelCustom custom = lobby.panelCustom;
		custom.panel = Off(Obj("Panel_Custom", root));
		c = custom.panel.transform;
		custom.rootGO = Obj<UIGrid>("Grid_Room", c).transform;
		custom.rootGO.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		custom.prefab = roomRow;
		custom.searchRoom = Input("Input_Search", c);
		custom.searchRoom.onSubmit.Add(Ev(lobby, "EventSearchRoom", (custom.searchRoom, "value")));
		custom.buttonJoinRoom = Button("Button_JoinRoom", c, lobby, "LobbyButton", "Button_JoinRoom");
		custom.labelJoinRoom = Obj<UILabel>("Label", custom.buttonJoinRoom.transform);
		Button("Button_Refresh", c, lobby, "LobbyButton", "Button_Refresh");
		Button("Button_Close", c, lobby, "HideObject", custom.panel);
		Button("Button_Custom", panel, lobby, "ShowObject", custom.panel);

		MultiPlayLobbyManager.PanelInputPassword password = lobby.panelInputPassword;
		password.panel = Off(Obj("Panel_InputPassword", root));
		c = password.panel.transform;
		password.inputPassword = Input("Input_RoomPassword", c);
		password.inputPassword.onChange.Add(Ev(lobby, "CheckRoomPassword"));
		password.buttonJoinRoomPrivate = Button("Button_JoinRoomPrivate", c, lobby, "LobbyButton", "Button_JoinRoomPrivate");
		password.labelJoinRoom = Obj<UILabel>("Label", password.buttonJoinRoomPrivate.transform);
		Button("Button_Close", c, lobby, "HideObject", password.panel);
	}

	static UIInput Input(string name, Transform parent)
	{
		UIInput input = Obj<UIInput>(name, parent);
		input.label = Obj<UILabel>("Label", input.transform);
		return input;
	}

	/// <summary>A popup list of these items, the first chosen (as the scene holds it).</summary>
	static UIPopupList Choice(string name, Transform parent, params string[] items)
	{
		UIPopupList popup = Obj<UIPopupList>(name, parent);
		popup.items.AddRange(items);
		popup.textLabel = Obj<UILabel>("Label", popup.transform);
		popup.value = items[0];
		return popup;
	}

	// ---------------------------------------------------------------- the maps
	/// <summary>A map of the team match: the stage's match objects, the team match's panels (team select,
	/// scoreboard, chat, system messages, timer and scores, respawn countdown), and each team's spawn point,
	/// the two facing each other 30 m apart.</summary>
	static void MapObjects()
	{
		GameManager gm = StageObjects();
		Transform root = gm.transform.parent;

		MultiPlayTeamSelect select = Obj<MultiPlayTeamSelect>("_TeamSelect", root);
		select.gameObject.AddComponent<PhotonView>().viewID = 1;
		MultiPlayTeamSelect.PanelMultiPlayTeamSelect team = select.panelMultiPlayTeamSelect;
		team.panel = gm.panelMultiPlayTeamSelect.panel = Off(Obj("Panel_TeamSelect", root));
		team.btnRed = Button("Button_Red", team.panel.transform, select, "TeamSelect", "Button_Red");
		team.btnRedLabel = Obj<UILabel>("Label", team.btnRed.transform);
		team.btnBlue = Button("Button_Blue", team.panel.transform, select, "TeamSelect", "Button_Blue");
		team.btnBlueLabel = Obj<UILabel>("Label", team.btnBlue.transform);

		GameManager.PanelMultiPlayLeaderBoard boardPanel = gm.panelMultiPlayLeaderBoard;
		boardPanel.panel = Off(Obj("Panel_LeaderBoard", root));
		MultiPlayLeaderBoard board = boardPanel.leaderBoard = boardPanel.panel.AddComponent<MultiPlayLeaderBoard>();
		board.leaderBoardPanel = boardPanel.panel;
		board.prefab = leaderRow;
		board.root = Obj("Board", boardPanel.panel.transform).transform;
		boardPanel.labelTitle = Obj<UILabel>("Label_Title", board.root);
		board.title = boardPanel.labelTitle.gameObject.AddComponent<UILocalize>();
		board.buttons = new[] { Button("Button_Close", board.root, board, "Hide").gameObject, Button("Button_Exit", board.root, gm, "UIInteraction", "Button_Exit").gameObject };
		board.rootRedTeam = Obj<UIGrid>("Grid_Red", board.root).transform;
		board.rootBlueTeam = Obj<UIGrid>("Grid_Blue", board.root).transform;
		board.totalScoreRed = Obj<UILabel>("Label_ScoreRed", board.root);
		board.totalScoreBlue = Obj<UILabel>("Label_ScoreBlue", board.root);

		gm.panelMultiPlayChat.panel = Off(Obj("Panel_Chat", root));
		gm.panelMultiPlayChat.panel.AddComponent<PhotonView>().viewID = 2;
		MultiPlayChat chat = gm.panelMultiPlayChat.panel.AddComponent<MultiPlayChat>();
		chat.textList = Obj<UITextList>("Label_Chat", chat.transform);
		chat.textList.textLabel = chat.textList.gameObject.AddComponent<UILabel>();
		chat.chatLabel = chat.textList.gameObject.AddComponent<TweenAlpha>();
		chat.chatLabel.to = 0;
		chat.chatLabel.delay = 5;
		chat.chatLabel.enabled = false;
		Button("Button_Chat", chat.transform, chat, "ShowKeyboard");

		gm.panelMultiPlaySystem.panel = Off(Obj("Panel_SystemMessage", root));
		gm.panelMultiPlaySystem.panel.AddComponent<PhotonView>().viewID = 3;
		MultiPlaySystemMessage system = gm.panelMultiPlaySystem.systemMessage = gm.panelMultiPlaySystem.panel.AddComponent<MultiPlaySystemMessage>();
		system.root = Obj<UIGrid>("Grid_Message", system.transform).transform;
		system.root.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		system.prefabServer = messageServer;
		system.prefabKill = messageKill;

		GameManager.PanelMultiPlayMissionTeamMatch match = gm.panelMultiPlayMissionTeamMatch;
		match.labelTimer = Obj<UILabel>("Label_Timer", match.panel.transform);
		match.labelRedTeamScore = Obj<UILabel>("Label_RedScore", match.panel.transform);
		match.labelBlueTeamScore = Obj<UILabel>("Label_BlueScore", match.panel.transform);
		Button("Button_LeaderBoard", match.panel.transform, board, "Show");
		gm.panelMultiPlayDie.panel = Off(Obj("Panel_Die", root));
		gm.panelMultiPlayDie.labelRespawnCounter = Obj<UILabel>("Label_RespawnCounter", gm.panelMultiPlayDie.panel.transform);

		SpawnPointRedTeam red = Obj<SpawnPointRedTeam>("SpawnPointRedTeam");
		red.trans = new[] { Obj("Spawn_Red", red.transform).transform };
		red.trans[0].position = new Vector3(0, 0, -15);
		SpawnPointBlueTeam blue = Obj<SpawnPointBlueTeam>("SpawnPointBlueTeam");
		blue.trans = new[] { Obj("Spawn_Blue", blue.transform).transform };
		blue.trans[0].position = new Vector3(0, 0, 15);
		blue.trans[0].rotation = Quaternion.Euler(0, 180, 0);
	}

	// ---------------------------------------------------------------- remote players
	/// <summary>The players of other devices that the host plays, by name, and the last hit each took.</summary>
	static readonly Dictionary<string, PhotonPlayer> remotes = new Dictionary<string, PhotonPlayer>();
	static readonly Dictionary<PhotonPlayer, object[]> hits = new Dictionary<PhotonPlayer, object[]>();

	/// <summary>
	/// `remote join NAME [ROOM]` (the local player's room by default), `remote team NAME red|blue` (picks the
	/// team and spawns, again after a death), `remote shoot NAME TARGET DAMAGE [head]` (its shot hits the
	/// player TARGET), `remote die NAME` (its health is gone: it reports its last hit as its death),
	/// `remote leave NAME`. It does only what it is told, as its device would.
	/// </summary>
	public static bool Remote(string line)
	{
		string[] a = line.Split(' ');
		if (a.Length < 2) return false;
		PhotonPlayer p;
		remotes.TryGetValue(a[1], out p);
		PhotonView avatar = p != null ? Avatar(p) : null;
		if (a[0] == "join")
		{
			string room = a.Length > 2 ? a[2] : PhotonNetwork.inRoom ? PhotonNetwork.room.name : "";
			string message;
			Hashtable props = new Hashtable() { { "rank", (byte)0 }, { "kill", 0 }, { "death", 0 } };
			p = PhotonLocalServer.JoinRemote(a[1], room, props, out message);
			if (p == null) Host.Print(a[1] + " can't join " + room + ": " + message);
			else remotes[a[1]] = p;
		}
		else if (p == null) Host.Print("no remote player: " + a[1]);
		else if (a[0] == "leave")
		{
			PhotonLocalServer.LeaveRemote(p);
			remotes.Remove(a[1]);
		}
		else if (a[0] == "team" && a.Length > 2)
		{
			if (avatar != null) Host.Print(a[1] + " is in play");
			else RemoteTeam(p, a[2] == "red" ? PunTeams.Team.red : PunTeams.Team.blue);
		}
		else if (avatar == null && (a[0] == "shoot" || a[0] == "die")) Host.Print(a[1] + " is not in play");
		else if (a[0] == "shoot" && a.Length > 3)
		{
			PhotonPlayer target = PhotonNetwork.playerList.FirstOrDefault(o => o.name == a[2]);
			if (target == null || Avatar(target) == null) Host.Print("no target in play: " + a[2]);
			else if (target.GetTeam() == p.GetTeam()) Host.Print(a[2] + " is a teammate");
			else PhotonNetwork.RemoteRPC(p, Avatar(target).viewID, "TakeDamage", target, float.Parse(a[3], CultureInfo.InvariantCulture),
				a.Length > 4 && a[4] == "head", p.ID, avatar.GetComponent<FPSController>().currentWeapon.objName);
		}
		else if (a[0] == "die")
		{
			object[] hit;
			if (!hits.TryGetValue(p, out hit)) Host.Print(a[1] + " has not been hit");
			else
			{
				// as its OnHealth and GameManager do: Die to all with the last hit, its death counted, its object gone
				PhotonNetwork.RemoteRPC(p, avatar.viewID, "Die", PhotonTargets.All, hit[1], hit[2], hit[3]);
				RemoteGot(p, avatar, "Die", new[] { hit[1], hit[2], hit[3] }, false);   // All runs on its own device too
				AddScore(p, "death");
				PhotonNetwork.RemoteDestroy(p, avatar.viewID);
				hits.Remove(p);
			}
		}
		else return false;
		Engine.Step();
		return true;
	}

	static PhotonView Avatar(PhotonPlayer player)
	{
		Transform avatar = player.TagObject as Transform;
		return avatar != null ? avatar.GetComponent<PhotonView>() : null;
	}

	/// <summary>Its team select: the team is set and the choice sent to all through the server.</summary>
	static void RemoteTeam(PhotonPlayer p, PunTeams.Team team)
	{
		MultiPlayTeamSelect select = Object.FindObjectOfType<MultiPlayTeamSelect>();
		if (select == null || PhotonLocalServer.RoomOf(p) != PhotonNetwork.room) { Host.Print(p.name + " is not in this match"); return; }
		p.SetTeam(team);
		PhotonNetwork.RemoteRPC(p, select.photonView.viewID, "SendTeamSelect", PhotonTargets.AllViaServer, p, (byte)team);
	}

	/// <summary>Its choice back from the server: its device counts the others in that team and, under half the
	/// room, spawns its avatar (a new player's loadout) at that team's point, guarded 3 s; else no team.</summary>
	static void RemoteSpawn(PhotonPlayer p, PunTeams.Team team)
	{
		if (PhotonNetwork.playerList.Count(o => o != p && o.GetTeam() == team) >= PhotonNetwork.room.maxPlayers / 2)
		{
			p.SetTeam(PunTeams.Team.none);
			Host.Print(p.name + ": the " + team + " team is full");
			return;
		}
		Transform at = team == PunTeams.Team.red ? Object.FindObjectOfType<SpawnPointRedTeam>().trans[0] : Object.FindObjectOfType<SpawnPointBlueTeam>().trans[0];
		UserMountInfo mount = new UserMountInfo { secondary = 10020101, melee = 10030701, skin = 30000001 };
		int view = PhotonNetwork.RemoteInstantiate(p, "Player", at.position, at.rotation, new object[] { PlayerPrefsPro.ClassToString(mount) });
		PhotonNetwork.RemoteRPC(p, view, "Invincible", PhotonTargets.All);
	}

	/// <summary>What reaches a remote player's device: its team choice comes back, a hit is kept (for `remote die`), a death it caused
	/// counts as its kill and, when it is the master client, any death as the killer's team's point (as its GameManager
	/// counts them); what is sent to it alone is printed.</summary>
	static void RemoteGot(PhotonPlayer p, PhotonView view, string method, object[] args, bool alone)
	{
		if (method == "SendTeamSelect" && args[0] == p) RemoteSpawn(p, (PunTeams.Team)(byte)args[1]);
		if (method == "TakeDamage") hits[p] = args;
		if (method == "Die" && (int)args[1] == p.ID) AddScore(p, "kill");
		PunTeams.Team team = method == "Die" ? PhotonPlayer.Find((int)args[1]).GetTeam() : PunTeams.Team.none;
		if (team != PunTeams.Team.none && p == PhotonNetwork.masterClient)
		{
			string teamKey = team == PunTeams.Team.red ? "totalScoreRed" : "totalScoreBlue";
			PhotonLocalServer.SetRemoteRoomProperties(p, new Hashtable() { { teamKey, (int)PhotonLocalServer.RoomOf(p).customProperties[teamKey] + 1 } });
		}
		if (alone) Host.Print(p.name + " got " + method + "(" + string.Join(", ", args.Select(x => System.Convert.ToString(x, CultureInfo.InvariantCulture))) + ")");
	}

	static void AddScore(PhotonPlayer p, string key)
	{
		p.SetCustomProperties(new Hashtable() { { key, (int)p.customProperties[key] + 1 } });
	}
}
