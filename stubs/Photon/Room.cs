// Stands in for PUN classic's RoomInfo, Room, RoomOptions and TypedLobby.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

/// <summary>A room as the lobby lists it: name, player count and the lobby-visible properties.</summary>
public class RoomInfo
{
	protected string nameField;
	protected Hashtable customPropertiesField = new Hashtable();
	protected byte maxPlayersField;
	protected bool openField = true;
	protected bool visibleField = true;
	protected int playerCountField;

	protected internal RoomInfo(string roomName, Hashtable properties)
	{
		nameField = roomName;
		if (properties != null)
		{
			foreach (KeyValuePair<object, object> pair in properties) customPropertiesField[pair.Key] = pair.Value;
		}
	}

	public string name { get { return nameField; } }

	public Hashtable customProperties { get { return customPropertiesField; } }

	/// <summary>0 means no limit.</summary>
	public int maxPlayers { get { return maxPlayersField; } }

	public int playerCount { get { return playerCountField; } }

	internal void SetListing(byte maxPlayers, bool open, bool visible, int playerCount)
	{
		maxPlayersField = maxPlayers;
		openField = open;
		visibleField = visible;
		playerCountField = playerCount;
	}
}

/// <summary>
/// The room the client is in. Offline it is local; online it is the in-process server's room, so a
/// change made here (properties, open, visible) is seen at once by everyone in it.
/// </summary>
public class Room : RoomInfo
{
	internal readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();
	internal int masterClientId;
	internal int lastActorNumber;
	internal string[] propertiesListedInLobbyField = new string[0];

	internal Room(string roomName, RoomOptions options) : base(roomName, options != null ? options.customRoomProperties : null)
	{
		if (options != null)
		{
			maxPlayersField = options.maxPlayers;
			openField = options.isOpen;
			visibleField = options.isVisible;
			if (options.customRoomPropertiesForLobby != null) propertiesListedInLobbyField = (string[])options.customRoomPropertiesForLobby.Clone();
		}
	}

	public new string name
	{
		get { return nameField; }
		internal set { nameField = value; }
	}

	public bool open
	{
		get { return openField; }
		set { openField = value; }
	}

	public bool visible
	{
		get { return visibleField; }
		set { visibleField = value; }
	}

	public new int maxPlayers
	{
		get { return maxPlayersField; }
		set { maxPlayersField = (byte)value; }
	}

	public new int playerCount { get { return players.Count; } }

	/// <summary>Merges the given properties into customProperties at once; a null value removes its key.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		foreach (KeyValuePair<object, object> pair in propertiesToSet)
		{
			if (pair.Value == null) customPropertiesField.Remove(pair.Key);
			else customPropertiesField[pair.Key] = pair.Value;
		}
	}

	internal bool IsFull
	{
		get { return maxPlayersField > 0 && players.Count >= maxPlayersField; }
	}

	internal PhotonPlayer[] PlayerArray
	{
		get { return players.Values.ToArray(); }
	}

	/// <summary>Adds a player with the next actor number; the first one becomes the master client.</summary>
	internal void AddPlayer(PhotonPlayer player)
	{
		lastActorNumber++;
		player.ChangeID(lastActorNumber);
		players[lastActorNumber] = player;
		if (masterClientId == 0 || !players.ContainsKey(masterClientId)) masterClientId = player.ID;
	}

	/// <summary>Removes a player; when it was the master, the lowest remaining actor becomes master. Returns the new master when it changed.</summary>
	internal PhotonPlayer RemovePlayer(PhotonPlayer player)
	{
		players.Remove(player.ID);
		if (player.ID != masterClientId) return null;
		masterClientId = players.Count > 0 ? players.Keys.First() : 0;
		return masterClientId != 0 ? players[masterClientId] : null;
	}

	/// <summary>What the lobby lists for this room: only the properties named for the lobby.</summary>
	internal RoomInfo ToLobbyInfo()
	{
		var listed = new Hashtable();
		foreach (string key in propertiesListedInLobbyField)
		{
			object value;
			if (customPropertiesField.TryGetValue(key, out value)) listed[key] = value;
		}
		var info = new RoomInfo(nameField, listed);
		info.SetListing(maxPlayersField, openField, visibleField, players.Count);
		return info;
	}
}

public class RoomOptions
{
	public bool isVisible { get; set; } = true;
	public bool isOpen { get; set; } = true;
	/// <summary>0 means no limit.</summary>
	public byte maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby = new string[0];
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
