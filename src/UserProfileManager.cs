/*
 * Drives the profile UI: name label, rank sprite and experience bar, the name-entry panel and the
 * rank-up panel. UpdateUserRank either fills the exp bar or, when exp reaches the table's needExp,
 * carries the surplus over and calls RankUpgrade. RankUpgrade raises the rank, pays rewards,
 * builds reward entries and opens the panel. GetRankReward closes that panel, destroys the entries
 * and calls UpdateUserRank again, so several rank-ups in a row are shown one at a time. During the
 * tutorial, SetUserName hands control back to TutorialManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UserProfileManager : MonoBehaviour
{

	[System.Serializable]
	public class InfoPlayer
	{
		public GameObject obj;
		public UILabel userName;
		public UISprite rank;
		public UISlider exp;
	}
	public InfoPlayer infoPlayer;

	[System.Serializable]
	public class PanelRankUp
	{
		public GameObject obj;
		public Animation anim;
		public UISprite spriteRank;
		public Transform rewardListRoot;
		public GameObject rewardPrefab;
		
	}
	public PanelRankUp panelRankUp;

	[System.Serializable]
	public class PanelCreateUserName
	{
		public GameObject panel;
		public UIInput inputLabel;
		
		public UIButton button;
		public UILabel buttonLabel;
	}
	public PanelCreateUserName panelCreateUserName;
	
	public AudioSource audio;
	public AudioClip sound;

	/// <summary>
	/// Reward objects made by RankUpgrade, kept so GetRankReward can destroy them.
	/// </summary>
	List<GameObject> rewardList = new List<GameObject>();

	/// <summary>
	/// Shared builder for sprite names; each use resets Length to 0 so the next use starts empty.
	/// </summary>
	StringBuilder sb = new StringBuilder();

	bool upgrade;
	
	
	void Awake()
	{
		upgrade = false;
	}

	void Start()
	{
		UpdateUserName();
		UpdateUserRank();
	}
	
	public void SetUserName(string text)
	{
		Singleton<DataManager>.Instance.gameData.userGameData.userName = text;
		Singleton<DataManager>.Instance.SaveData();
		
		UpdateUserName();
		
		panelCreateUserName.panel.SetActive(false);

		// Done here ends the tutorial's name step 20, which opened this panel, and the no-touch
		// collider is restored.
		if(Singleton<DataManager>.Instance.startMode)
		{
			TutorialManager.Instance.Done();
			TutorialManager.Instance.mainNoTouchCollider.SetActive(true);
		}
	}
	
	public void CheckUserName()
	{
		// The confirm button is disabled and greyed while the input is null or empty, so an empty
		// name cannot be submitted through it.
		if(string.IsNullOrEmpty(panelCreateUserName.inputLabel.value))
		{
			panelCreateUserName.button.isEnabled = false;
			panelCreateUserName.buttonLabel.color = Color.gray;
		}
		else
		{
			panelCreateUserName.button.isEnabled = true;
			panelCreateUserName.buttonLabel.color = Color.white;
		}
	}
	
	public void UpdateUserName()
	{
		infoPlayer.userName.text = Singleton<DataManager>.Instance.gameData.userGameData.userName;
	}
	
	public void UpdateUserRank() // rankup reward
	{
		// Example: rank 3 formatted with "d2" gives the sprite name "rank_03".
		sb.Append("rank_");
		sb.Append(Singleton<DataManager>.Instance.gameData.userGameData.rank.ToString("d2"));
		infoPlayer.rank.spriteName = sb.ToString();
		sb.Length = 0;

		byte userRank = Singleton<DataManager>.Instance.gameData.userGameData.rank;
		int userExp = Singleton<DataManager>.Instance.gameData.userGameData.exp;
		
		// 최고 랭크일 경우 (exp 무의미)
		if(userRank == Singleton<DataManager>.Instance.maxRank)
		{
			// At max rank, exp is zeroed and saved, and the bar stays empty.
			Singleton<DataManager>.Instance.gameData.userGameData.exp = 0;
			Singleton<DataManager>.Instance.SaveData();
			
			userExp = 0;
			infoPlayer.exp.value = 0;
			return;
		}
		
		// 랭크별 레벨업 경험치 가져오기
		RefRankTable upgradeRank = Singleton<DBTableManager>.Instance.refRankTable[userRank];
		
		// 현재 경험치가 랭크업에 필요한 경험치보다 작다면
		if(userExp < (int)upgradeRank.needExp)
		{
			// Example: 40 exp of 100 needed gives a bar value of 0.4.
			float rate = (float)userExp / (int)upgradeRank.needExp;
			infoPlayer.exp.value = rate;
		}
		else // 현재 경험치가 랭크업에 필요한 경험치보다 크다면 
		{
			// 남은 경험치 임시 저장
			int remainExp = userExp - (int)upgradeRank.needExp;
			// Example: 150 exp with 100 needed stores 50. RankUpgrade's SaveData persists it, and
			// GetRankReward's UpdateUserRank checks it again.
			Singleton<DataManager>.Instance.gameData.userGameData.exp = remainExp;
			
			// 랭크 업그레이드
			RankUpgrade();

			audio.PlayOneShot(sound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		}
	}
	
	/// <summary>
	/// The table row for the current rank supplies the next rank and its rewards; a reward entry is
	/// created only for a non-zero gold or gem amount.
	/// </summary>
	void RankUpgrade()
	{
		// 현재 내 랭크
		byte userRank = Singleton<DataManager>.Instance.gameData.userGameData.rank;
		
		// 현재 내 랭크의 정보를 가져옴
		RefRankTable nextRankInfo = Singleton<DBTableManager>.Instance.refRankTable[userRank];
		
		// 다음 랭크로 상승
		Singleton<DataManager>.Instance.gameData.userGameData.rank = nextRankInfo.rank;
		
		// 랭크 보상 지급
		Singleton<DataManager>.Instance.gameDataACT.gold += (int)nextRankInfo.rewardGold;
		Singleton<DataManager>.Instance.gameDataACT.cash += (int)nextRankInfo.rewardGem;
		
		Singleton<DataManager>.Instance.SaveData();
		
		sb.Append("rank_");
		sb.Append(nextRankInfo.rank.ToString("D2"));
		
		panelRankUp.spriteRank.spriteName = sb.ToString();
		infoPlayer.rank.spriteName = sb.ToString();
		sb.Length = 0;
		
		
		if(nextRankInfo.rewardGold != 0)
		{
			GameObject goldReward = Instantiate(panelRankUp.rewardPrefab);
			goldReward.transform.parent = panelRankUp.rewardListRoot;
			goldReward.transform.localPosition = Vector3.zero;
			goldReward.transform.localScale = Vector3.one;
			
			goldReward.name = "reward_1";
			
			// 보상 획득 신호를 날림
			goldReward.GetComponent<RewardUI>().Initialize((int)RewardUI.RewardType.Gold, (int)nextRankInfo.rewardGold);
			
			rewardList.Add(goldReward);
		}
		
		if(nextRankInfo.rewardGem != 0)
		{
			GameObject gemReward = Instantiate(panelRankUp.rewardPrefab);
			gemReward.transform.parent = panelRankUp.rewardListRoot;
			gemReward.transform.localPosition = Vector3.zero;
			gemReward.transform.localScale = Vector3.one;
			
			gemReward.name = "reward_2";
			
			// 보상 획득 신호를 날림
			gemReward.GetComponent<RewardUI>().Initialize((int)RewardUI.RewardType.Gem, (int)nextRankInfo.rewardGem);
			
			rewardList.Add(gemReward);
		}
		
		panelRankUp.rewardListRoot.GetComponent<UIGrid>().enabled = true;
		
		panelRankUp.obj.SetActive(true);
		panelRankUp.anim.Play();
	}
	
	/// <summary>
	/// Needs a MainManager on this object's parent. The closing UpdateUserRank may open the panel
	/// again if the surplus exp still covers the next rank.
	/// </summary>
	public void GetRankReward()
	{
		// top ui를 갱신
		transform.parent.GetComponent<MainManager>().UpdateUserWallet(MainManager.WalletType.All);
		
		// display off
		panelRankUp.obj.SetActive(false);
		
		// clear
		int temp = rewardList.Count;
		for(int i=0;i<temp;i++)
		{
			Destroy(rewardList[i]);
		}
		rewardList.Clear();
		
		// 연속적인 랭업 처리
		UpdateUserRank();
	}
}
