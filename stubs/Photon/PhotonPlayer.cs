// Stands in for PUN classic's PhotonPlayer, PunTeams and TeamExtensions.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// A player (actor) of the room. The local player is PhotonNetwork.player for the whole session; its ID is
/// the actor number in the current room (-1 outside a room). Custom properties set outside a room carry
/// into the room.
/// </summary>
public class PhotonPlayer
{
	int actorID;
	string nameField = string.Empty;

	public readonly bool isLocal;

	/// <summary>Anything the game wants to attach to the player (the game keeps the avatar's Transform here).</summary>
	public object TagObject;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		this.actorID = actorID;
		this.nameField = name ?? string.Empty;
		customProperties = new Hashtable();
	}

	public int ID { get { return actorID; } }

	public string name
	{
		get { return nameField; }
		set { nameField = value ?? string.Empty; }
	}

	public Hashtable customProperties { get; internal set; }

	/// <summary>Merges the given properties into customProperties at once; a null value removes its key.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		foreach (KeyValuePair<object, object> pair in propertiesToSet)
		{
			if (pair.Value == null) customProperties.Remove(pair.Key);
			else customProperties[pair.Key] = pair.Value;
		}
	}

	/// <summary>The player with this actor ID in the current room (the local player also outside a room), else null.</summary>
	public PhotonPlayer Get(int id)
	{
		return Find(id);
	}

	public static PhotonPlayer Find(int id)
	{
		return PhotonNetwork.FindPlayer(id);
	}

	internal void ChangeID(int newID)
	{
		actorID = newID;
	}
}

/// <summary>PUN's team helper. The game only uses its Team enum (stored as a byte player property).</summary>
public class PunTeams : MonoBehaviour
{
	public enum Team : byte { none, red, blue }

	/// <summary>The player property that holds the team.</summary>
	public const string TeamPlayerProp = "team";
}

public static class TeamExtensions
{
	/// <summary>The player's team from its "team" property; none when unset.</summary>
	public static PunTeams.Team GetTeam(this PhotonPlayer player)
	{
		object teamId = player.customProperties[PunTeams.TeamPlayerProp];
		if (teamId == null) return PunTeams.Team.none;
		return (PunTeams.Team)(byte)teamId;
	}

	/// <summary>Sets the "team" property (a byte) when it changes.</summary>
	public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
	{
		if (player.GetTeam() == team) return;
		player.SetCustomProperties(new Hashtable() { { PunTeams.TeamPlayerProp, (byte)team } });
	}
}
