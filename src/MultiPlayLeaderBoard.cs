/*
 * Builds a two-team leaderboard from Photon room and player custom properties. ShowLeaderBoard
 * sets the localized title, rebuilds the rows (with rewards when the key is "GameResult"), shows
 * one button and sets GameManager's popup flag, which Hide clears. UpdateLeaderBoard replaces all
 * rows on each call. PlayerRewardCalc turns kills and team scores into gold and exp.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class MultiPlayLeaderBoard : Photon.MonoBehaviour 
{
	public GameObject leaderBoardPanel;
	public GameObject prefab;
	public Transform root;
	public GameObject[] buttons;
	public Transform rootRedTeam;
	public Transform rootBlueTeam;
	public UILabel totalScoreRed;
	public UILabel totalScoreBlue;
	
	public UILocalize title;
	
	public int redTeamCnt;
	public int blueTeamCnt;
	
	List<GameObject> userDataPrefab = new List<GameObject>();
	StringBuilder sb = new StringBuilder();
	
	public void Show()
	{
		// Uses the "PlayerList" title, button 0 and the root at the origin.
		ShowLeaderBoard("PlayerList", 0, Vector3.zero);	
	}
	
    public void ShowLeaderBoard(string titleMsg, int buttonType, Vector3 localPos) 
    {
		// Outside a room there are no room or player properties, so the panel is left unchanged.
		if (!PhotonNetwork.inRoom)
			return;
				
		title.key        = titleMsg;
		title.value      = Localization.Get(titleMsg);		
		root.localPosition = localPos;
		
		// 게임 결과 화면이면 보상까지 포함하여 보드 갱신
		if (titleMsg == "GameResult") UpdateLeaderBoard(true);
		else 						  UpdateLeaderBoard(false);
		
		leaderBoardPanel.SetActive(true);
		// Both buttons are hidden first so that only buttons[buttonType] ends up visible;
		// buttonType must index the array.
		buttons[0].SetActive(false);
		buttons[1].SetActive(false);
		buttons[buttonType].SetActive(true);
				
		Singleton<GameManager>.Instance.onPopup = true;
	}
	
	public void Hide()
	{
		leaderBoardPanel.SetActive(false);
				
		Singleton<GameManager>.Instance.onPopup = false;
	}
	
    public void UpdateLeaderBoard(bool result = false) 
	{
		// Destroys the previous call's rows so repeated calls don't stack duplicates.
		for (int i = 0; i < userDataPrefab.Count; i++) {
			Destroy(userDataPrefab[i]);
		}
		userDataPrefab.Clear();
		
		// These unboxing casts need int values stored under these keys.
		int totalScoreRed  = (int)PhotonNetwork.room.customProperties["totalScoreRed"];
		int totalScoreBlue = (int)PhotonNetwork.room.customProperties["totalScoreBlue"];
		
		// 접속된 플레이어의 팀을 알아 낸후 팀에 따라 보드에 팀원 리스트를 리스팅 함
        foreach (PhotonPlayer player in PhotonNetwork.playerList) 
		{	
			// 아직 팀이 정해지지 않았으면 건너뜀
			if (player.GetTeam() == PunTeams.Team.none)
				continue;	
			
			GameObject userData = Instantiate(this.prefab);
			userDataPrefab.Add(userData);
			// 팀번호
			if (player.GetTeam() == PunTeams.Team.red)
				userData.transform.SetParent(rootRedTeam);
			else if (player.GetTeam() == PunTeams.Team.blue)
				userData.transform.SetParent(rootBlueTeam);
			
			userData.transform.localPosition = Vector3.zero;
			userData.transform.localScale    = Vector3.one;
			
			// 랭크 키
			byte rank = (byte)player.customProperties["rank"];
			sb.Append("rank_");
			// rank is stored as a byte; "D2" zero-pads it, so rank 3 gives the key "rank_03".
			sb.Append(rank.ToString("D2"));
			
			// 닉네임
			string name	      = player.name;
			string kill	      = player.customProperties["kill"].ToString();
			string death      = player.customProperties["death"].ToString();
			
			if (result == false) 	{
				userData.GetComponent<LeaderUserData>().Initialize(sb.ToString(), name, kill, death);
			}
			else 					{	
				Vector2 reward = PlayerRewardCalc(totalScoreRed, totalScoreBlue, player);
				userData.GetComponent<LeaderUserData>().Initialize(sb.ToString(), name, kill, death, reward[0].ToString(), reward[1].ToString());
			}
			
			// Resets the builder for each player so rank keys don't run together.
			sb.Length = 0;
        }
		
		rootRedTeam.GetComponent<UIGrid>().enabled  = true;
		rootBlueTeam.GetComponent<UIGrid>().enabled = true;
		
		// 팀 점수 출력
		this.totalScoreRed.text  = PhotonNetwork.room.customProperties["totalScoreRed"].ToString ();
		this.totalScoreBlue.text = PhotonNetwork.room.customProperties["totalScoreBlue"].ToString();
    }
	
	// 플레이어의 보상을 계산
	public Vector2 PlayerRewardCalc(int redScore, int blueScore, PhotonPlayer player)
	{
		int gold = 0;
		int exp  = 0;
			
		// Here kill must be an int, while the row display only calls ToString on it.
		int kill = (int)player.customProperties["kill"];
		
		// 킬수에 따른 기본 보상 
		gold = kill * 6;
		exp  = kill * 10;
		
		// 플레이어의 팀정보 확인(저팀이나 고팀이냐)
		PunTeams.Team playerTeam = player.GetTeam();
		
		// 팀에 따른 승리보상 계산
		// 0:0일경우 보상을 지급하지 않음
		if (redScore == 0 && blueScore == 0) {
			// A 0:0 result also wipes out the kill bonus.
			gold = 0;
			exp  = 0;			
		}
		// 레드팀이 스코어가 높을경우 레드팀에 고팀보상, 블루팀에 저팀보상을	지급
		else if (redScore > blueScore) {
	
			if (playerTeam == PunTeams.Team.red)
			{
				// A winning player with 4 kills gets 324 gold and 1040 exp; a loser with 4 kills
				// gets 124 gold and 540 exp.
				gold += 300; exp += 1000;
			}
			else if (playerTeam == PunTeams.Team.blue)
			{
				gold += 100;  exp += 0500;
			}
		}
		// 블루팀이 스코어가 높을경우 블루팀에 고팀보상, 레드팀에 저팀보상을 지급
		else if (redScore < blueScore) {
		
			if (playerTeam == PunTeams.Team.red)
			{
				gold += 100;  exp += 0500;	
			}
			else if (playerTeam == PunTeams.Team.blue)
			{
				gold += 300;  exp += 1000;
			}
		}
		// 동점일 경우 무승부 보상을 지급
		else {
			// A tie with nonzero scores gives both teams the same bonus.
			gold += 200;  exp += 750;
		}
		
		// The caller reads gold from x and exp from y as floats.
		return new Vector2(gold, exp);
	}
}
