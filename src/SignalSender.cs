using UnityEngine;

/// <summary>
/// Sends action to each receiver when Health signals a hit, a death or a headshot.
/// </summary>
[System.Serializable]
public class SignalSender {

	public string action;
	public GameObject[] receivers;

	public void SendSignals(MonoBehaviour sender) {
		for (int i = 0; i < receivers.Length; i++) {
			if (receivers[i] != null) {
				receivers[i].SendMessage(action, sender, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
