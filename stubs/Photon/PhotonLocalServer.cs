// Stands in for the Photon server (master and game server) that PUN talks to: an in-process room list, no network.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

/// <summary>
/// The rooms of the (in-process) Photon server. PhotonNetwork calls it for the online operations and
/// passes its answers on as callbacks. With one process there is one client (the local player); the host
/// may add remote players, other devices that it plays itself: JoinRemote/LeaveRemote/SetRemoteRoomProperties here, and
/// PhotonNetwork.RemoteInstantiate/RemoteDestroy/RemoteRPC for what they send. What reaches them goes to
/// RemoteRpc.
/// </summary>
public static class PhotonLocalServer
{
	// Photon's error codes sent with the failure callbacks.
	public const short GameIdAlreadyExists = 32766;
	public const short GameFull = 32765;
	public const short GameClosed = 32764;
	public const short NoRandomMatchFound = 32760;
	public const short GameDoesNotExist = 32758;

	static readonly List<Room> rooms = new List<Room>();

	/// <summary>Makes a room with the player in it as master; a null or empty name gets a generated one. Null with an error code when the name is taken.</summary>
	internal static Room CreateRoom(string roomName, RoomOptions options, PhotonPlayer creator, out short code, out string message)
	{
		if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
		if (Find(roomName) != null)
		{
			code = GameIdAlreadyExists;
			message = "A game with the specified id already exist.";
			return null;
		}
		var room = new Room(roomName, options ?? new RoomOptions());
		room.AddPlayer(creator);
		rooms.Add(room);
		code = 0;
		message = null;
		return room;
	}

	/// <summary>Adds the player to the named room; null with an error code when it is missing, closed or full.</summary>
	internal static Room JoinRoom(string roomName, PhotonPlayer player, out short code, out string message)
	{
		Room room = Find(roomName);
		if (room == null)
		{
			code = GameDoesNotExist;
			message = "Game does not exist";
			return null;
		}
		if (!room.open)
		{
			code = GameClosed;
			message = "Game closed";
			return null;
		}
		if (room.IsFull)
		{
			code = GameFull;
			message = "Game full";
			return null;
		}
		room.AddPlayer(player);
		code = 0;
		message = null;
		return room;
	}

	/// <summary>
	/// Adds the player to the oldest open, visible, not full room whose lobby-listed properties equal every
	/// expected one (and whose maxPlayers matches, unless 0 is expected); null when there is none.
	/// </summary>
	internal static Room JoinRandomRoom(Hashtable expected, byte expectedMaxPlayers, PhotonPlayer player)
	{
		foreach (Room room in rooms)
		{
			if (!room.open || !room.visible || room.IsFull) continue;
			if (expectedMaxPlayers > 0 && room.maxPlayers != expectedMaxPlayers) continue;
			Hashtable listed = room.ToLobbyInfo().customProperties;
			bool matches = true;
			foreach (KeyValuePair<object, object> pair in expected)
			{
				if (!listed.ContainsKey(pair.Key) || !Equals(listed[pair.Key], pair.Value))
				{
					matches = false;
					break;
				}
			}
			if (!matches) continue;
			room.AddPlayer(player);
			return room;
		}
		return null;
	}

	/// <summary>Takes the player out of the room; an empty room is closed down. Returns the new master when it changed.</summary>
	internal static PhotonPlayer Leave(Room room, PhotonPlayer player)
	{
		PhotonPlayer newMaster = room.RemovePlayer(player);
		if (room.playerCount == 0) rooms.Remove(room);
		return newMaster;
	}

	/// <summary>The host's hook for the remote players' devices: each RPC that reaches one (the player, the
	/// view, the method, the arguments, and whether it was sent to that player alone).</summary>
	public static Action<PhotonPlayer, PhotonView, string, object[], bool> RemoteRpc;

	/// <summary>
	/// A player of another device, with these player properties, joins the named room as JoinRoom does
	/// (null and the error message when it is missing, closed or full); a local client in that room hears
	/// OnPhotonPlayerConnected.
	/// </summary>
	public static PhotonPlayer JoinRemote(string playerName, string roomName, Hashtable properties, out string message)
	{
		var player = new PhotonPlayer(false, -1, playerName);
		player.SetCustomProperties(properties);
		short code;
		Room room = JoinRoom(roomName, player, out code, out message);
		if (room == null) return null;
		PhotonNetwork.OtherJoined(room, player);
		return player;
	}

	/// <summary>A remote player leaves its room; a local client in it hears OnPhotonPlayerDisconnected.</summary>
	public static void LeaveRemote(PhotonPlayer player)
	{
		Room room = RoomOf(player);
		if (room != null) PhotonNetwork.OtherLeft(room, player, Leave(room, player));
	}

	/// <summary>A remote player's Room.SetCustomProperties, from what its device has read: like its RPCs, it reaches the room on the next pump.</summary>
	public static void SetRemoteRoomProperties(PhotonPlayer player, Hashtable properties)
	{
		Room room = RoomOf(player);
		PhotonNetwork.Enqueue(() => room.SetCustomProperties(properties));
	}

	/// <summary>The room the player is in, or null.</summary>
	public static Room RoomOf(PhotonPlayer player)
	{
		PhotonPlayer found;
		return rooms.FirstOrDefault(r => r.players.TryGetValue(player.ID, out found) && found == player);
	}

	internal static void ToRemote(PhotonPlayer receiver, PhotonView view, string methodName, object[] parameters, bool alone)
	{
		if (RemoteRpc != null) RemoteRpc(receiver, view, methodName, parameters, alone);
	}

	/// <summary>The visible rooms as the lobby lists them.</summary>
	internal static RoomInfo[] ListRooms()
	{
		return rooms.Where(r => r.visible).Select(r => r.ToLobbyInfo()).ToArray();
	}

	/// <summary>Delivers an RPC of the local player to the other (remote) players of the room.</summary>
	internal static void SendRpcToOthers(Room room, PhotonView view, string methodName, object[] parameters, PhotonPlayer sender)
	{
		foreach (PhotonPlayer player in room.PlayerArray)
		{
			if (player != sender) ToRemote(player, view, methodName, parameters, false);
		}
	}

	/// <summary>Delivers an RPC of the local player to one remote player of the room.</summary>
	internal static void SendRpcTo(Room room, PhotonPlayer target, PhotonView view, string methodName, object[] parameters, PhotonPlayer sender)
	{
		ToRemote(target, view, methodName, parameters, true);
	}

	static Room Find(string roomName)
	{
		return rooms.FirstOrDefault(r => r.name == roomName);
	}

	internal static void Reset()
	{
		rooms.Clear();
		RemoteRpc = null;
	}
}
