////////////////////////////////
// SELECT TYPE
public enum SelectType
{
    Melee = 0,
    Primary = 1,
    Secondary = 2
}
////////////////////////////////
// ANIMATION STATE
public enum AnimState
{
    Idle = 0,
    Run = 1,
    JumpDown = 2,
    None = 3
}
////////////////////////////////
// UPDATE MOUNT TYPE
public enum UpdateMountType
{
    All = 0,
    Primary = 1,
    Secondary = 2,
    Melee = 3,
    Head = 4,
    Face = 5,
    Back = 6,
    Foot = 7,
    Skin = 8,
    ConsumeBomb = 9,                // BOMB SHOP
    ConsumeMedical = 10             // MEDICAL SHOP
}
////////////////////////////////
// SERVER CONNECTION
public enum ServerConnection
{
    MasterServer = 0,
    GameServer = 1,
    NameServer = 2
}
////////////////////////////////
// CONNECTION STATE
public enum ConnectionState
{
    Disconnected = 0,
    Connecting = 1,
    Connected = 2,
    Disconnecting = 3,
    InitializingApplication = 4         // INITIALIZING THE APPLICATION
}
////////////////////////////////
// VIEW SYNCHRONIZATION
/// <summary>
/// Options for synchronization of PhotonView in a networked game.
/// </summary>
public enum ViewSynchronization
{
    /// <summary>Turns off synchronization.</summary>
    Off,

    /// <summary>Only sends updates which are different (either position, rotation or scale changed).</summary>
    ReliableDeltaCompressed,

    /// <summary>Photon calls OnSerialize at a reduced rate and optimized for unreliable transfers (uses less bandwidth).</summary>
    Unreliable,
    
    /// <summary>OnSerialize gets called "manually" by PhotonView if something changes.</summary>
    UnreliableOnChange,
}

/// <summary>
/// Members have no explicit values, so they number from 0 in declaration order and reordering
/// changes their numbers.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>Only synchronize the position.</summary>
    OnlyPosition,
    /// <summary>Only synchronize the rotation.</summary>
    OnlyRotation,
    /// <summary>Only synchronize the scale.</summary>
    OnlyScale,
    /// <summary>Synchronize position and rotation.</summary>
    PositionAndRotation,
    /// <summary>Synchronize position, rotation and scale.</summary>
    All
}

/// <summary>
/// Numbered implicitly from 0, so member order fixes the values.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>Only synchronize the Velocity.</summary>
    OnlyVelocity,
    /// <summary>Only synchronize the AngularRigidBody.</summary>
    OnlyAngularVelocity,
    /// <summary>Synchronize Velocity, AngularRigidBody and the Drag properties.</summary>
    All
}

public enum OptionSetting
{
    Control = 0,
    Sound = 1,
    Game = 2,
    All = 3
}

public enum State
{
	Ready = 0,
	Start = 1,
	Over = 2,
	Clear = 3,
    Failed = 4,
    Idle = 5,
    Wait = 6,
    None = 7
}

/// <summary>
/// Melee weapons select Normal together with UltimateType.None when held.
/// </summary>
public enum FireType
{
    None = 0,
    Normal = 1,
    Sniper = 2
}

public enum UltimateType
{
    None = 0,
    BurstMode = 1
}

public enum MissionType
{
    Attack = 1,
    Defense = 2,
    Rescue = 3,
    /// <summary>
    /// Empty is 255, well clear of the mission values 1 to 3.
    /// </summary>
    Empty = 255
}

public enum ShopType
{
    WeaponShop = 0,
    PetShop = 1
}

/// <summary>
/// Byte-sized, and value 1 is not used.
/// </summary>
public enum LobbyType: byte
{
    /// <summary>The lobby grouping operations and room names. Room names must be unique to a lobby.</summary>
    Default = 0,

    /// <summary>This lobby type lets you define an SQL-like "where" clause for filtering rooms.</summary>
    SqlLobby = 2,

    /// <summary>This lobby keeps a list of rooms asynchronously pushed from the server to the client.</summary>
    AsyncRandomLobby = 3
}

internal enum JoinType
{
    CreateGame = 0,
    JoinGame = 1,
    JoinRandomGame = 2,
    JoinOrCreateOnDemand = 3
}

/// <summary>
/// How ownership of a PhotonView is handled.
/// </summary>
public enum OwnershipOption
{
    Fixed = 0,
    Takeover = 1,
    Request = 2
}

/// <summary>
/// Amount of logging done by the networking layer.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Values rise with the amount of logging.
    /// </summary>
    ErrorsOnly = 0,
    Informational = 1,
    Full = 2
}
