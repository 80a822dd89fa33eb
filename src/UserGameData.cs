using System;

/// <summary>
/// Plain serializable player record; values are not obscured here.
/// </summary>
[Serializable]
public class UserGameData {
	//User Info/////////////////////////////////////
	public byte rank = 0;					//계급
	public int exp = 0;					//경험치
	public string userName;					//플레이어 이름
	public int gold = 0;					//판매 골드
	public int cash = 0;					//캐시
	public int upgradeScroll = 0;			//업그레이드 스크럴그
	public int blessedUpgradeScroll = 0;	//보호 업그레이드 스크롤
}
