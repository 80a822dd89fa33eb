/*
 * Adds a name label that follows a remote teammate, at most once, under the HUD root. It does
 * nothing without that root, for the local player's own view, or for players on other teams.
 */
using UnityEngine;

public class MultiPlayUserInfo : Photon.MonoBehaviour {

	public GameObject prefab;
	public Transform target;

	HUDPlayerName mPlayerName = null;

	public void Initialize () {
		if(HUDRootPlayerName.go == null) {
			return;
		}
		if(mPlayerName != null) {
			return;
		}
		if(photonView.isMine == true) {
			return;
		}

		PunTeams.Team ownerTeam = photonView.owner.GetTeam();
		PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();
		if(ownerTeam != myTeam) {
			return;
		}

		GameObject playerNameGO = NGUITools.AddChild(HUDRootPlayerName.go, prefab);
		mPlayerName = playerNameGO.GetComponentInChildren<HUDPlayerName>();
		playerNameGO.AddComponent<UIFollowTarget>().target = target;

		// The "rank" property must be stored as a byte; unboxing any other type throws.
		byte rank = (byte)photonView.owner.customProperties["rank"];
		string name = photonView.owner.name;
		mPlayerName.InitializeData(rank, name);
	}
}
