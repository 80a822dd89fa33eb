/// <summary>
/// Exit Games Photon - Authentication Type values. Used for custom authentication services.
/// </summary>
public enum CustomAuthenticationType : byte
{
	/// <summary>Use a custom authentification service. Currently the only implemented option (as Photon Cloud Authentication).</summary>
	Custom = 0,

	/// <summary>Authenticates users by their Steam Account. Set auth parameters and use. See: related doc.</summary>
	Steam = 1,

	/// <summary>Authenticates users by their Facebook Account. Set auth parameters and use. See: related doc.</summary>
	Facebook = 2,

    /// <summary>Disables custom authentification. Same as not providing any AuthenticationValues for connect.</summary>
    None = 255,
}

/// <summary>
/// Available region codes for Photon Cloud.
/// </summary>
/// <remarks>
/// The cloud has varying numbers of servers available per region: currently the number of servers
/// in Europe and US is higher than in Asia, Japan, or Australia.
/// </remarks>
public enum CloudRegionCode
{
    /// <summary>European cloud servers.</summary>
    eu = 0,
    /// <summary>US cloud servers (East Coast).</summary>
    us = 1,
    /// <summary>Asian cloud server.</summary>
    asia = 2,
    /// <summary>Japanese cloud server.</summary>
    jp = 3,
    /// <summary>Australian cloud server.</summary>
    au = 5,

    /// <summary>If the region is unknown, the Name Server can provide a list of currently available regions.</summary>
    none = 4,
}

/// <summary>
/// Flags for Photon Cloud regions. Used as return value of OpGetRegions(), letting you enable/disable specific regions.
/// </summary>
/// <remarks>
/// Using flags, you can combine regions.
/// However, for most games, specific optimizations usually pay off and it's better to not combine regions.
/// Different options:
/// Cloudbest: Best connection of PhotonNetwork.networkingPeer.RoundTripTime - no more comparisons and just use that region.
/// Custombest: Test pings to all regions and pick the one with best ping.
/// Combined: Test pings (best takes longer) and must be in *all* values that were asked.
/// </remarks>
[System.FlagsAttribute]
public enum CloudRegionFlag
{
    /// <summary>European servers (Amsterdam).</summary>
    eu = 0x1,
    /// <summary>American servers (San Jose, USA).</summary>
    us = 0x2,
    /// <summary>Asian servers (Singapore).</summary>
    asia = 0x4,
    /// <summary>Japanese servers (Tokyo).</summary>
    jp = 0x8,
    /// <summary>Australian servers (Melbourne).</summary>
    au = 0x10,
}
