using UnityEngine;
using System.Text;

/// <summary>
/// A player's rank sprite ("rank_NN") and name over the head.
/// </summary>
public class HUDPlayerName : MonoBehaviour {

	public UISprite spriteRank;
	public UILabel labelName;

	StringBuilder sb = new StringBuilder();

	public void InitializeData(byte rank, string name) {
		sb.Length = 0;
		sb.Append("rank_");
		sb.Append(rank.ToString("00"));
		spriteRank.spriteName = sb.ToString();
		labelName.text = name;
	}
}
