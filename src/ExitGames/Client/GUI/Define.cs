using System;
using UnityEngine;
using ExitGames.Client.Photon;
////////////////////////////////
public delegate void AddDictionary(string[] str);
////////////////////////////////
// PHOTON INTERFACES
public interface IPunObservable
{
    /// <summary>
    /// One method both writes and reads, depending on the stream's direction, so reads must follow
    /// the same order as writes.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
    /// <summary>
    /// Pool hook that supplies an object for the prefab id; Destroy hands an object back to the
    /// pool.
    /// </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
}
////////////////////////////////
namespace ExitGames.Client.GUI
{
	public enum GizmoType
	{
		WireSphere,
		Sphere,
		WireCube,
		Cube
	}
}
////////////////////////////////
namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Others is the zero default and is not sent.
    /// </summary>
    public enum ReceiverGroup : byte
    {
        /// <summary>Default value (not sent). Messages go to "Others" (default) or "All" if localPlayerIncluded is true.</summary>
        Others = 0,

        /// <summary>Messages go to "All" players.</summary>
        All = 1,

        /// <summary>Messages go to "MasterClient" only.</summary>
        MasterClient = 2
    }

    /// <summary>
    /// Mode for creating rooms on Master Server, in OpJoinOrCreate: create room if not found (repeated calls will always join since room name exists)
    /// </summary>
    public enum JoinMode : byte
    {
        Default = 0,
        CreateIfNotExists = 1,
        JoinOrRejoin = 2,
        RejoinOnly = 3,
    }

    /// <summary>
    /// Strategy to select rooms in matchmaking.
    /// </summary>
    public enum MatchmakingMode : byte
    {
        /// <summary>Fills up rooms (oldest first) to get players together as fast as possible. Default.</summary>
        /// <remarks>Makes most sense with MaxPlayers &gt; 0 and games that can only start with more players.</remarks>
        FillRoom = 0,

        /// <summary>Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.</summary>
        SerialMatching = 1,

        /// <summary>Joins a (fully) random room. Expected properties must match but aside from this, any available room might be selected.</summary>
        RandomMatching = 2
    }

    /// <summary>
    /// Which properties a property update applies to.
    /// </summary>
    [Flags]
    public enum PropertyTypeFlag : byte
    {
        None = 0x0,
        Game = 0x1,
        Actor = 0x2,
        /// <summary>
        /// GameAndActor equals Game | Actor, since 0x1 | 0x2 is 0x3.
        /// </summary>
        GameAndActor = 0x3,
    }
}
