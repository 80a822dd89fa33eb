/*
 * Sends chat text typed on the on-screen keyboard to every client in the room through a Photon
 * RPC, and shows each received line in a UI text list. ShowKeyboard opens the keyboard and Update
 * polls it every frame until it is done. ChatMessage then runs on every client, the sender
 * included, and formats the line.
 */
using UnityEngine;
using System.Text;

[RequireComponent(typeof(PhotonView))]
public class MultiPlayChat : Photon.MonoBehaviour 
{
    public UITextList textList;
    public TweenAlpha chatLabel;
	
    private TouchScreenKeyboard keyboard;
    private string text = string.Empty;
	private StringBuilder sb = new StringBuilder();
	
    private void Update() 
    {
        if( keyboard != null && keyboard.done ) 
        {
            text     = keyboard.text;
            // Clearing the keyboard makes sure a finished keyboard's text is sent only once.
            keyboard = null;
			
            if( !string.IsNullOrEmpty(text) ) 
            {
				// 다른 클라이언트에 메세지 전송
                photonView.RPC("ChatMessage", PhotonTargets.All, Singleton<DataManager>.Instance.gameData.userGameData.userName, text);
                text     = string.Empty;
            }
        }
    }
	
	public void ShowKeyboard()
	{
		keyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default);
	}
	
	
    [PunRPC]
    public void ChatMessage(string senderName, string newLine) 
    {
		// 발신자의 이름과 메세지를 합쳐서 출력 UL에 추가
		sb.Append(senderName);
		sb.Append(" : ");
		sb.Append(newLine);
		textList.Add(sb.ToString());
		// Resets the shared builder so the next message doesn't include this one.
		sb.Length = 0;
		
		HideChatLabel();
    }
	
	void HideChatLabel()
	{
		// Rewinding before Play restarts the alpha tween on every message, even if one is still
		// running.
		chatLabel.ResetToBeginning();	
		chatLabel.Play(true);
	}
}
