/*
 * Fills one leaderboard row's sprite and labels from preformatted strings; the four-argument
 * overload hides the gold and exp labels, and the six-argument one sets and shows them.
 */
using UnityEngine;

public class LeaderUserData : MonoBehaviour {

	public UISprite rank;
	public UILabel userName;
	public UILabel kill;
	public UILabel death;
	public UILabel getGold;
	public UILabel getExp;


	public void Initialize(string rank, string userName, string kill, string death)
	{
		this.rank.spriteName = rank;
		this.userName.text = userName;
		this.kill.text = kill;
		this.death.text = death;
		
		// These are hidden explicitly because the labels keep whatever active state an earlier
		// call left.
		getGold.gameObject.SetActive(false);
		getExp.gameObject.SetActive(false);
	}

	public void Initialize(string rank, string userName, string kill, string death, string getGold, string getExp)
	{
		this.rank.spriteName = rank;
		this.userName.text = userName;
		this.kill.text = kill;
		this.death.text = death;
		this.getGold.text = getGold;
		this.getExp.text = getExp;

		this.getGold.gameObject.SetActive(true);
		this.getExp.gameObject.SetActive(true);

	}
}
