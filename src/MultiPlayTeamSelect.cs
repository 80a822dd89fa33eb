/*
 * Lets the local player join the red or blue team in a Photon room, with each team capped at half
 * the room size. Update greys out a team's button while that team is full. TeamSelect sets the
 * player's team property and sends SendTeamSelect through the server, blocking further clicks
 * until the RPC arrives. When it comes back to the sender, it recounts the teams. The player then
 * either spawns at a random team spawn point and the panels swap, or has the team cleared if that
 * side filled in the meantime.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MultiPlayTeamSelect : Photon.MonoBehaviour
{
	[System.Serializable]
	public class PanelMultiPlayTeamSelect
	{
		public GameObject panel;
		public UIButton btnRed;
		public UILabel btnRedLabel;
		public UIButton btnBlue;
		public UILabel btnBlueLabel;
	}

	public int redTeamCnt;
	public int blueTeamCnt;

	public PanelMultiPlayTeamSelect panelMultiPlayTeamSelect;

	void Update()
	{
		if (!PhotonNetwork.inRoom) 
			return;

		// Once the panel is hidden, disabling this component stops the per-frame refresh.
		if (!panelMultiPlayTeamSelect.panel.activeSelf)
		{
			enabled = false;
			return;
		}

		redTeamCnt = 0;
		blueTeamCnt = 0;

		// Only other players are counted, so the local player's own choice never takes up a slot
		// in the check.
		foreach (PhotonPlayer p in PhotonNetwork.otherPlayers)
		{
			if (p.GetTeam() == PunTeams.Team.red)
				redTeamCnt ++;
			else if (p.GetTeam() == PunTeams.Team.blue)
				blueTeamCnt ++;
		}

		// Integer division means a room of 5 players gives a cap of 2 per team.
		int maxCnt = PhotonNetwork.room.maxPlayers / 2;

		if (redTeamCnt < maxCnt)
		{
			panelMultiPlayTeamSelect.btnRed.isEnabled = true;
			panelMultiPlayTeamSelect.btnRedLabel.color = Color.white;
		}
		else 
		{
			panelMultiPlayTeamSelect.btnRed.isEnabled = false;
			panelMultiPlayTeamSelect.btnRedLabel.color = Color.gray;
		}

		if (blueTeamCnt < maxCnt)
		{
			panelMultiPlayTeamSelect.btnBlue.isEnabled = true;
			panelMultiPlayTeamSelect.btnBlueLabel.color = Color.white;
		}
		else
		{
			panelMultiPlayTeamSelect.btnBlue.isEnabled = false;
			panelMultiPlayTeamSelect.btnBlueLabel.color = Color.gray;
		}
	}

	[PunRPC]
	public void SendTeamSelect(PhotonPlayer sender, byte team)
	{
		// The RPC reaches every client, but only the client that chose the team acts on it.
		if (!sender.isLocal)
			return;

		redTeamCnt = 0;
		blueTeamCnt = 0;

		foreach (PhotonPlayer p in PhotonNetwork.otherPlayers)
		{
			if (p.GetTeam() == PunTeams.Team.red)
				redTeamCnt ++;
			else if (p.GetTeam() == PunTeams.Team.blue)
				blueTeamCnt ++;
		}

		int maxCnt = PhotonNetwork.room.maxPlayers / 2;

		if (team == (byte)PunTeams.Team.red)
		{
			if (redTeamCnt < maxCnt)
			{
				SpawnPointRedTeam spawnRed = FindObjectOfType<SpawnPointRedTeam>();
				int spawnIdx = Random.Range(0, spawnRed.trans.Length);
				Singleton<GameManager>.Instance.SpawnPlayer(spawnRed.trans[spawnIdx].position, spawnRed.trans[spawnIdx].rotation);
				Singleton<GameManager>.Instance.panelMultiPlayLeaderBoard.leaderBoard.Hide();

				panelMultiPlayTeamSelect.panel.SetActive(false);
				Singleton<GameManager>.Instance.panelMultiPlayMissionTeamMatch.panel.SetActive(true);
				Singleton<GameManager>.Instance.worldCam.SetActive(false);
			}
			else
				PhotonNetwork.player.SetTeam(PunTeams.Team.none);
		}
		else if (team == (byte)PunTeams.Team.blue)
		{
			if (blueTeamCnt < maxCnt)
			{
				SpawnPointBlueTeam spawnBlue = FindObjectOfType<SpawnPointBlueTeam>();
				int spawnIdx = Random.Range(0, spawnBlue.trans.Length);
				Singleton<GameManager>.Instance.SpawnPlayer(spawnBlue.trans[spawnIdx].position , spawnBlue.trans[spawnIdx].rotation);
				Singleton<GameManager>.Instance.panelMultiPlayLeaderBoard.leaderBoard.Hide();

				panelMultiPlayTeamSelect.panel.SetActive(false);
				Singleton<GameManager>.Instance.panelMultiPlayMissionTeamMatch.panel.SetActive(true);
				Singleton<GameManager>.Instance.worldCam.SetActive(false);
			}
			else
				PhotonNetwork.player.SetTeam(PunTeams.Team.none);
		}

		// Cleared on both outcomes, so after a rejected choice the player can click again.
		waitReceive = false;
	}

	bool waitReceive = false;

	/// <summary>
	/// buttonName is the clicked button's name. Any other name is ignored.
	/// </summary>
	public void TeamSelect(string buttonName)
	{
		// Set once an RPC is sent. A click before SendTeamSelect returns is only logged.
		if (waitReceive)
		{
			Debug.Log("TeamSelect : " + buttonName + " // waitReceive!");
			return;
		}

		if (buttonName == "Button_Red")
		{
			PhotonNetwork.player.SetTeam(PunTeams.Team.red);
			photonView.RPC("SendTeamSelect", PhotonTargets.AllViaServer, PhotonNetwork.player, (byte)PunTeams.Team.red);

			waitReceive = true;
		}
		else if (buttonName == "Button_Blue")
		{
			PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
			photonView.RPC("SendTeamSelect", PhotonTargets.AllViaServer, PhotonNetwork.player, (byte)PunTeams.Team.blue);

			waitReceive = true;
		}
	}
}
