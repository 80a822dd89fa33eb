/*
 * Checks online play against remote players driven by Play.Do commands such as remote join, remote
 * team, remote shoot and remote die: the lobby list and search, room creation and passwords, team
 * choice and spawning, shots, kills and scores, chat, the match-end payout and save, leaving and
 * disconnects, and random joins. Lobby starts from a saved game named Me and goes online. Create
 * fills in the create-room form and waits for the map. LeaveBob leaves a room of four behind with
 * Bob inside so the lobby lists it, and Fight sets up a red-against-blue duel ready to shoot. The
 * helpers read the scene by path through Host.Find and player stats from Photon custom properties.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	/// <summary>A saved player named Me (changed by save) gone online from the main menu, in the lobby.</summary>
	static void Lobby(Action<DataManager> save = null)
	{
		// The saved user name becomes the Photon player name that the chat, the kill feed and the
		// scoreboard show.
		MenuTests.Menu(dm => { dm.gameData.userGameData.userName = "Me"; if (save != null) save(dm); });
		Play.Do("click Button_Online", "wait 0.1");
	}

	/// <summary>A new room made in the lobby on that carousel map, entered once its map is loaded.</summary>
	static void Create(string map, string name, string size = "8", string password = "")
	{
		// The room exists only after the three-second wait for its map; with game time 3 the
		// payout tests reach the result after 180 s.
		Play.Do("click " + map, "click Button_Create", "type Input_RoomName " + name, "type Input_Password " + password,
			"pick Popup_MaxPlayer " + size, "pick Popup_GameTime 3", "click Button_CreateRoom", "wait 3");
	}

	/// <summary>A room left behind with Bob in it, back in the lobby.</summary>
	static void LeaveBob(string map, string name, string password = "")
	{
		Create(map, name, "4", password);
		// Bob joins before Me exits, so the room stays open and listed with one player of four.
		Play.Do("remote join Bob", "click Button_Exit", "wait 3");
	}

	/// <summary>Me red and Bob blue, spawned facing each other, both past their spawn guard; Me aims low at Bob.</summary>
	static GameManager Fight(string name = "Arena")
	{
		Create("20001", name);
		// 3.5 s outlasts the spawn guard, and a small downward mouse move aims at Bob.
		Play.Do("click Button_Red", "remote join Bob", "remote team Bob blue", "wait 3.5", "axis Mouse Y -0.2", "wait 0.1", "axis Mouse Y 0");
		return GameManager.Instance;
	}

	static void Shoot() { Play.Do("press Button_Fire", "wait 0.05", "release Button_Fire"); }

	static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }
	static bool Active(string path) { return Host.Find(path) != null; }
	/// <summary>
	/// Returns the raw custom property; kill and death counts are compared as boxed ints.
	/// </summary>
	static object Prop(PhotonPlayer p, string key) { return p.customProperties[key]; }
	static PhotonPlayer Bob { get { return PhotonNetwork.otherPlayers.First(p => p.name == "Bob"); } }
	/// <summary>
	/// Collects the texts of the labels with that name under the grid, in the order
	/// GetComponentsInChildren returns them.
	/// </summary>
	static string[] Rows(string grid, string label) { return Host.Find(grid).GetComponentsInChildren<UILabel>().Where(l => l.name == label).Select(l => l.text).ToArray(); }

	[Fact]
	public void TheLobbyConnectsListsTheRoomsAndFindsOneByName()
	{
		MenuTests.Menu(dm => dm.gameData.userGameData.userName = "Me");
		Play.Do("click Button_Online", "wait 0.02");
		// 0.02 s in, the loading label still shows; by 0.1 s the lobby is up.
		Assert.Equal("Connecting...", Text("Label_Loading"));
		Play.Do("wait 0.1");
		Assert.False(Active("Panel_Loading"));
		Assert.True(Active("Panel_Lobby"));
		Assert.Equal("Me", PhotonNetwork.player.name);

		LeaveBob("20002", "Alpha", "secret");
		LeaveBob("20004", "Beta");
		Play.Do("click Button_Custom");
		// Rooms left by LeaveBob list with their map names, the mode Team Match, one of four
		// players, and a lock only on Alpha, the room with a password.
		Assert.Equal(new[] { "Alpha", "Beta" }, Rows("Grid_Room", "Label_RoomName"));
		Assert.Equal(new[] { "Team Match", "Team Match" }, Rows("Grid_Room", "Label_GameMode"));
		Assert.Equal(new[] { "Supply Depot", "Overpass" }, Rows("Grid_Room", "Label_Map"));
		Assert.Equal(new[] { "1 / 4", "1 / 4" }, Rows("Grid_Room", "Label_Player"));
		Assert.Equal(new[] { true, false }, Host.Find("Grid_Room").GetComponentsInChildren<UISprite>().Where(s => s.name == "Sprite_Lock").Select(s => s.enabled));

		// Searching by name narrows the list to the matching room.
		Play.Do("type Input_Search Beta");
		Assert.Equal(new[] { "Beta" }, Rows("Grid_Room", "Label_RoomName"));
	}

	[Fact]
	public void AMapLoadedWithoutAConnectionGoesToTheLobby()
	{
		MenuTests.Menu();
		// Loading a map scene directly while not connected redirects to the lobby.
		Application.LoadLevel("WareHouse");
		Play.Do("wait 0.1");
		Assert.Equal("MultiPlay_Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void ARoomIsCreatedWithItsSettingsAndAListedOneJoinedWithItsPassword()
	{
		Lobby();
		Create("20002", "Alpha", "4", "secret");
		Assert.Equal("SupplyDepot", Application.loadedLevelName);
		Room room = PhotonNetwork.room;
		Assert.Equal("Alpha", room.name);
		Assert.Equal(4, room.maxPlayers);
		Assert.True(PhotonNetwork.isMasterClient);
		// The custom properties hold rs 0, gm 101, the map key, the game time and the password.
		Assert.Equal(new object[] { 0, 101, 20002, 3, "secret" }, new[] { "rs", "gm", "map", "t", "pw" }.Select(k => room.customProperties[k]));

		// A second Alpha cannot be made while Bob keeps the first open: the lobby stays on its
		// loading panel, and Button_Cancel goes back to the main menu.
		Play.Do("remote join Bob", "click Button_Exit", "wait 3", "click Button_Create", "type Input_RoomName Alpha", "click Button_CreateRoom", "wait 0.1");
		Assert.Equal("MultiPlay_Lobby", Application.loadedLevelName);
		Assert.True(Active("Panel_Loading"));                    // a taken name: the way out is Button_Cancel
		Play.Do("click Button_Cancel", "wait 0.1");
		Assert.Equal("GameMain", Application.loadedLevelName);
		Play.Do("click Button_Online", "wait 0.1", "click 20004", "click Button_Custom", "click RoomRow(Clone)", "click Button_JoinRoom");
		Assert.True(Active("Panel_InputPassword"));
		Host.printed.Clear();
		// The wrong password leaves Button_JoinRoomPrivate disabled; the right one joins as the
		// second player, who is not the master client.
		Play.Do("type Input_RoomPassword secrex", "click Button_JoinRoomPrivate");
		Assert.Contains("disabled: Button_JoinRoomPrivate", Host.printed);
		Play.Do("type Input_RoomPassword secret", "click Button_JoinRoomPrivate", "wait 3");
		Assert.Equal("SupplyDepot", Application.loadedLevelName);
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		Assert.False(PhotonNetwork.isMasterClient);
	}

	[Fact]
	public void APickedTeamSpawnsAtItsPointAndADeadPlayerRespawnsThereAfterTheCountdown()
	{
		Lobby();
		Create("20003", "Gamma");
		Assert.Equal("Victorini", Application.loadedLevelName);
		Assert.True(Active("Panel_TeamSelect"));
		Assert.Equal("Get Ready", Text("Panel_LeaderBoard/Board/Label_Title"));

		// Team blue spawns at (0, 0, 15).
		Play.Do("click Button_Blue", "remote join Bob", "remote team Bob red", "wait 3.5");
		GameManager gm = GameManager.Instance;
		Assert.Equal(PunTeams.Team.blue, PhotonNetwork.player.GetTeam());
		Assert.Equal(new Vector3(0, 0, 15), gm.player.transform.position);
		Assert.False(Active("Panel_TeamSelect") || Active("Panel_LeaderBoard") || Active("WorldCamera"));
		Assert.True(Active("Panel_TeamMatch"));

		// 150 damage kills; a second later about four seconds of countdown remain, and after 4.1
		// more the player is back at the blue point under the isGod spawn guard.
		Play.Do("remote shoot Bob Me 150", "wait 1");
		Assert.InRange(float.Parse(Text("Label_RespawnCounter"), System.Globalization.CultureInfo.InvariantCulture), 3.9f, 4.1f);
		Assert.True(gm.player == null);
		Play.Do("wait 4.1");
		Assert.False(Active("Panel_Die"));
		Assert.Equal(new Vector3(0, 0, 15), gm.player.transform.position);
		Assert.True(gm.player.GetComponent<OnHealth>().isGod);
	}

	[Fact]
	public void AShotLowersShieldThenHealthAndAKillIsShownCountedAndRespawned()
	{
		// The head item in this save gives a 20-point shield: 15 damage leaves 5 shield, and the
		// next 15 takes those 5 and 10 health.
		Lobby(dm => dm.gameData.userMountInfo.head = 21010001);
		GameManager gm = Fight();
		Play.Do("remote shoot Bob Me 15");
		Assert.Equal(new[] { "5", "100" }, new[] { gm.shieldLabel.text, gm.healthLabel.text });
		Play.Do("remote shoot Bob Me 15");
		Assert.Equal(new[] { "0", "90" }, new[] { gm.shieldLabel.text, gm.healthLabel.text });

		// 95 more damage kills; the kill message shows Bob's weapon, Me's death and Bob's kill are
		// counted in custom properties, and blue scores 1.
		Play.Do("remote shoot Bob Me 95");
		Assert.Equal(new[] { "Bob", "Me" }, new[] { Text("MessageKill(Clone)/Label_From"), Text("MessageKill(Clone)/Label_To") });
		Assert.Equal("Mark_Qlock18", Host.Find("MessageKill(Clone)/Sprite_Weapon").GetComponent<UISprite>().spriteName);
		Assert.Equal(1, Prop(PhotonNetwork.player, "death"));
		Assert.Equal(1, Prop(Bob, "kill"));
		Play.Do("wait 0.1");
		Assert.Equal("1", Text("Label_BlueScore"));
		Assert.True(Active("Panel_Die"));
	}

	[Fact]
	public void ATypedChatMessageShowsWithTheSendersName()
	{
		Lobby();
		Create("20001", "Chat");
		Play.Do("click Button_Chat", "keyboard hello there");
		Assert.Equal("Me : hello there", Text("Label_Chat"));
	}

	[Fact]
	public void TheScoreboardListsBothTeamsAndTheMatchEndPaysAndSaves()
	{
		Lobby();
		GameManager gm = Fight();
		int gold = Play.DM.gameDataACT.gold, exp = Play.DM.gameData.userGameData.exp;
		// Me shoots and Bob reports his own death, so red has one kill.
		Shoot();
		Play.Do("remote die Bob", "click Button_LeaderBoard");
		Assert.Equal(new[] { "Me", "1", "0" }, new[] { "Label_Name", "Label_Kill", "Label_Death" }.Select(l => Rows("Grid_Red", l)[0]));
		Assert.Equal(new[] { "Bob", "0", "1" }, new[] { "Label_Name", "Label_Kill", "Label_Death" }.Select(l => Rows("Grid_Blue", l)[0]));
		Assert.Equal("rank_00", Host.Find("Grid_Red/LeaderRow(Clone)/Sprite_Rank").GetComponent<UISprite>().spriteName);
		Play.Do("click Panel_LeaderBoard/Board/Button_Close");
		Assert.False(Active("Panel_LeaderBoard"));

		// After the 180-second match the result pays red, the winner on one kill, 306 gold and
		// 1010 exp, and blue 100 and 500; the room closes and Me's player is removed. After the
		// restart the winnings are still there, so they were saved.
		Play.Do("wait 180");
		Assert.Equal("Result", Text("Label_Title"));
		Assert.Equal(new[] { "306", "1010" }, new[] { Rows("Grid_Red", "Label_Gold")[0], Rows("Grid_Red", "Label_Exp")[0] });
		Assert.Equal(new[] { "100", "500" }, new[] { Rows("Grid_Blue", "Label_Gold")[0], Rows("Grid_Blue", "Label_Exp")[0] });
		Assert.True(gm.player == null);
		Assert.False(PhotonNetwork.room.open);
		Play.Restart();
		Play.Do("wait 0.1");
		Assert.Equal(new[] { gold + 306, exp + 1010 }, new[] { (int)Play.DM.gameDataACT.gold, (int)Play.DM.gameData.userGameData.exp });
	}

	[Fact]
	public void LeavingTheRoomALeavingPlayerALostConnectionAndBackAreHandledAndAFlaggedPlayerIsKeptOut()
	{
		Lobby();
		Fight();
		Play.Do("remote leave Bob");
		// Bob's leaving is announced and his player object Player_0002 is removed.
		Assert.Equal("Bob Left Room", Text("MessageServer(Clone)/Label_Message"));
		Assert.Null(GameObject.Find("Player_0002"));
		Play.Do("click Button_Pause", "click Panel_Pause/Button_Exit", "wait 3");
		Assert.Equal("MultiPlay_Lobby", Application.loadedLevelName);
		Assert.True(PhotonNetwork.insideLobby);

		Create("20001", "Again");
		// A lost connection inside a room goes back to the lobby; Back then leaves for GameMain
		// and disconnects.
		Play.Do("disconnect", "wait 0.1");
		Assert.Equal("MultiPlay_Lobby", Application.loadedLevelName);
		Assert.True(PhotonNetwork.insideLobby);
		Play.Do("click Button_Back");
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.False(PhotonNetwork.connected);

		Play.Do("click Button_Online", "wait 0.1");
		Create("20001", "Cheat");
		// Flagging the player after the room is made sends Me out of the room and back to
		// GameMain.
		AntiCheatManager.Instance.cheater = true;
		Play.Do("wait 3");
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void JoinRandomTakesAnOpenRoomOfTheMapWithoutPasswordElseMakesOne()
	{
		Lobby();
		// Two rooms on map 20002 with Bob in them: one locked, one open.
		LeaveBob("20002", "Locked", "secret");
		LeaveBob("20002", "Open");
		// No room exists on map 20003, so Join makes a new one with rs 1 and Me alone.
		Play.Do("click 20003", "click Button_Join", "wait 3");
		Assert.Equal("Victorini", Application.loadedLevelName);
		Assert.Equal(1, PhotonNetwork.room.customProperties["rs"]);
		Assert.Equal(1, PhotonNetwork.room.playerCount);

		// On map 20002 Join skips the locked room and takes Open.
		Play.Do("click Button_Exit", "wait 3", "click 20002", "click Button_Join", "wait 3");
		Assert.Equal("SupplyDepot", Application.loadedLevelName);
		Assert.Equal("Open", PhotonNetwork.room.name);
	}

	[Fact]
	public void AFullTeamIsGreyedAndAChoiceItFilledMeanwhileIsRefused()
	{
		Lobby();
		Create("20001", "Duel", "2");
		Play.Do("remote join Bob");
		// Sending OnClick directly and having Bob take red in the same step leaves Me's choice
		// refused once red is full in a room of two.
		Host.Find("Button_Red").SendMessage("OnClick");
		Play.Do("remote team Bob red");
		Assert.Equal(PunTeams.Team.none, PhotonNetwork.player.GetTeam());
		Assert.Null(GameManager.Instance.player);
		Assert.True(Active("Panel_TeamSelect"));
		Host.printed.Clear();
		// The full team's button is now disabled, while blue still spawns Me.
		Play.Do("click Button_Red");
		Assert.Contains("disabled: Button_Red", Host.printed);
		Play.Do("click Button_Blue");
		Assert.NotNull(GameManager.Instance.player);
	}

	[Fact]
	public void AKillCountsForTheKillerAndItsTeamAndADeathForTheVictim()
	{
		Lobby();
		GameManager gm = Fight();
		Host.printed.Clear();
		Shoot();
		// One shot hits Bob for 19.x or 20 damage, with a false flag, shooter ID 1 and weapon
		// Qlock18.
		Assert.Matches(@"^Bob got TakeDamage\((19\.\d+|20), False, 1, Qlock18\)$", Host.printed.Single());
		Play.Do("remote die Bob", "remote team Bob blue", "wait 0.1");
		Shoot();
		// Two kills by Me and one by Bob: scores are kept per player and per team, and
		// multiPlayKill counts Me's two; Bob's team is set again after each death.
		Play.Do("remote die Bob", "remote team Bob blue", "wait 0.1", "remote shoot Bob Me 200", "wait 0.1");
		Assert.Equal(new object[] { 2, 1 }, new[] { Prop(PhotonNetwork.player, "kill"), Prop(PhotonNetwork.player, "death") });
		Assert.Equal(new object[] { 1, 2 }, new[] { Prop(Bob, "kill"), Prop(Bob, "death") });
		Assert.Equal(new object[] { 2, 1 }, new[] { PhotonNetwork.room.customProperties["totalScoreRed"], PhotonNetwork.room.customProperties["totalScoreBlue"] });
		Assert.Equal(new[] { "2", "1" }, new[] { Text("Label_RedScore"), Text("Label_BlueScore") });
		Assert.Equal(2, (int)(byte)gm.playDataRecord.multiPlayKill);
	}

	[Fact]
	public void TwoKillsOfOneTeamAtTheSameMomentBothCountForTheTeam()
	{
		Lobby();
		Fight();
		Play.Do("remote join Carol", "remote team Carol red", "remote join Dave", "remote team Dave blue", "wait 0.1");
		PhotonPlayer carol = PhotonNetwork.otherPlayers.First(p => p.name == "Carol"), dave = PhotonNetwork.otherPlayers.First(p => p.name == "Dave");
		// in one frame, Dave reports Carol's kill and Bob reports Me's
		PhotonNetwork.RemoteRPC(dave, ((Transform)dave.TagObject).GetComponent<PhotonView>().viewID, "Die", PhotonTargets.All, false, carol.ID, "Qlock18");
		PhotonNetwork.RemoteRPC(Bob, ((Transform)Bob.TagObject).GetComponent<PhotonView>().viewID, "Die", PhotonTargets.All, false, PhotonNetwork.player.ID, "NP5");
		Play.Do("wait 0.1");
		// Both reports arrive in one frame, and red's total still counts both kills without one
		// overwriting the other.
		Assert.Equal(2, PhotonNetwork.room.customProperties["totalScoreRed"]);
	}

	[Fact]
	public void AtTheEndWinnersLosersAndADrawArePaidByKillsAndSide()
	{
		Lobby();
		Fight();
		Shoot();
		Play.Do("remote die Bob", "remote team Bob blue", "wait 0.1", "remote shoot Bob Me 200", "wait 180");
		// One kill each ends in a draw that pays both sides 206 gold and 760 exp.
		Assert.Equal(new[] { "206", "206" }, new[] { Rows("Grid_Red", "Label_Gold")[0], Rows("Grid_Blue", "Label_Gold")[0] });
		Assert.Equal(new[] { "760", "760" }, new[] { Rows("Grid_Red", "Label_Exp")[0], Rows("Grid_Blue", "Label_Exp")[0] });

		Play.Do("click Button_Exit", "wait 3");
		// A new room name, Arena2, starts a fresh match.
		Fight("Arena2");
		// Bob's single kill wins for blue: 306 gold and 1010 exp, against 100 and 500 for red
		// without a kill.
		Play.Do("remote shoot Bob Me 200", "wait 180");
		Assert.Equal(new[] { "100", "306" }, new[] { Rows("Grid_Red", "Label_Gold")[0], Rows("Grid_Blue", "Label_Gold")[0] });
		Assert.Equal(new[] { "500", "1010" }, new[] { Rows("Grid_Red", "Label_Exp")[0], Rows("Grid_Blue", "Label_Exp")[0] });
	}
}
