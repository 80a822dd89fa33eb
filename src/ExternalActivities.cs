/*
 * Opens Android web and email screens through the EtceteraAndroid plugin. One shows the community
 * page in a web view. The other opens a feedback email prefilled with game, version, user name,
 * device and OS details above the Message line where the player writes.
 */
using UnityEngine;

public class ExternalActivities : MonoBehaviour {

	public void ShowWebsite() 
	{
		EtceteraAndroid.showWebView ("https://community.studio.example/game");
	}

	public void SendEmail()
	{
        // For a player flagged as a cheater, the template also carries the anti-cheat manager's
        // history as RefInfo; otherwise the two bodies match.
        if (Singleton<AntiCheatManager>.Instance.cheater) {
            // The user name comes from DataManager's game data, so that data must be loaded before
            // this runs.
            EtceteraAndroid.showEmailComposer("feedback@studio.example", "PixelArms - Feedback",
            "====== Do Not Delete ======" +
               "\n" +
               "Game : PixelArms" +
               "\n" +
               "Version : " + Application.version +
               "\n" +
               "PlayerID : " + "N/A" +
               "\n" + 
               "UserName : " + Singleton<DataManager>.Instance.gameData.userGameData.userName +
               "\n" +
               "Device : " + SystemInfo.deviceModel +
               "\n" +
               "OS Version : " + SystemInfo.operatingSystem +
               "\n" +
               "RefInfo : " + Singleton<AntiCheatManager>.Instance.GetHistory() +
               "\n" +
               "========================" +
               "\n\n\n" +
               "Message : " + "\n", false);
        }
        else {
            // PlayerID is fixed at N/A in both templates.
            EtceteraAndroid.showEmailComposer("feedback@studio.example", "PixelArms - Feedback",
            "====== Do Not Delete ======" +
               "\n" +
               "Game : PixelArms" +
               "\n" +
               "Version : " + Application.version +
               "\n" +
               "PlayerID : " + "N/A" +
               "\n" + 
               "UserName : " + Singleton<DataManager>.Instance.gameData.userGameData.userName +
               "\n" +
               "Device : " + SystemInfo.deviceModel +
               "\n" +
               "OS Version : " + SystemInfo.operatingSystem +
               "\n" +
               "========================" +
               "\n\n\n" +
               "Message : " + "\n", false);
        }
	}
}
