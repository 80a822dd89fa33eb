/*
 * Starts memory-tamper and speed-hack detectors, and on either detection flags the player as a
 * cheater and appends a UTC-timestamped line to a history log, saving both in ObscuredPrefs. Start
 * reloads the flag and the history, so the log keeps growing across sessions, and shows a warning
 * alert to a flagged user. GetHistory and ShowHistory convert the history to and from Base64.
 */
using UnityEngine;
using System.Text;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public class AntiCheatManager : Singleton<AntiCheatManager> {

	public ObscuredBool cheater = false;
	public string cheatHistory;

	StringBuilder sb = new StringBuilder();

	void Start() {
		ObscuredCheatingDetector.StartDetection( OnCheaterDetected );
		SpeedHackDetector.StartDetection( OnSpeedHackDetected );
		cheater = ObscuredPrefs.GetBool("cheater");
		cheatHistory = ObscuredPrefs.GetString("cheatHistory");
		// Seeds the builder with the saved text so new entries are appended after it.
		sb.Append(cheatHistory);
		if ( cheater ) {
			EtceteraAndroid.showAlert("경고", Singleton<DataManager>.Instance.gameData.userGameData.userName + " 고객님\n" + "불법 프로그램이 감지되어 온라인 입장을 금지합니다.\n" + "문제가 계속될 경우 문의를 이용해주세요.", "확인");
		}
	}

	void OnCheaterDetected() {
		Debug.LogWarning("MemoryCheat");
		cheater = true;
		CheatHistoryAdd("OnCheaterDetected");
		ObscuredPrefs.SetBool("cheater", cheater);
		ObscuredPrefs.SetString("cheatHistory", cheatHistory);
	}

	void OnSpeedHackDetected() {
		Debug.LogWarning("SpeedHack");
		cheater = true;
		CheatHistoryAdd("OnSpeedHackDetected");
		ObscuredPrefs.SetBool("cheater", cheater);
		ObscuredPrefs.SetString("cheatHistory", cheatHistory);
	}

	public void CheatHistoryAdd(string msg) {
		sb.Append(System.DateTime.UtcNow);
		sb.Append(" : ");
		sb.Append(msg);
		sb.Append("\n");
		cheatHistory = sb.ToString();
	}

	public string GetHistory() {
		var data = Encoding.UTF8.GetBytes(cheatHistory);
		var base64Str = System.Convert.ToBase64String(data);
		return base64Str;
	}

	public string ShowHistory() {
		var data = System.Convert.FromBase64String(cheatHistory);
		var str = Encoding.UTF8.GetString(data);
		return str;
	}
}
