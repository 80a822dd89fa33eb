using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Obscured copy of the currency and scroll counts, kept apart from the serializable record.
/// </summary>
public class UserGameDataACT {
	public ObscuredInt gold;				//판매 골드
	public ObscuredInt cash;				//캐시
	public ObscuredInt upgradeScroll;		//업그레이드 스크럴그
	public ObscuredInt blessedUpgradeScroll;	//보호 업그레이드 스크롤
}
