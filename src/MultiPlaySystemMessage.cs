/*
 * Shows a short feed of server and kill messages. Each call creates a prefab under root,
 * initializes it with its own component, and appends it to the list. The list is then trimmed to
 * length entries and the UIGrid is enabled to lay them out again.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PhotonView))]
public class MultiPlaySystemMessage : Photon.MonoBehaviour {

	public Transform root;
	public GameObject prefabServer;
	public GameObject prefabKill;

	public int length = 3;

	private List<GameObject> messages = new List<GameObject>();

	void UpdateMessageList() {
		// Gone ones leave the list; past length, the oldest goes.
		messages.RemoveAll(m => m == null);
		while (messages.Count > length) {
			// The oldest entry removes itself through SystemMessage.Remove. For example, with
			// length 3, a fourth message removes index 0.
			messages[0].GetComponent<SystemMessage>().Remove();
			messages.RemoveAt(0);
		}
		root.GetComponent<UIGrid>().enabled = true;
	}

	public void SysMessageServer(string senderName, byte state) {
		GameObject go = Instantiate(prefabServer);
		go.transform.parent = root;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		go.GetComponent<SystemMessageServer>().Initialize(senderName, state);

		messages.Add(go);

		UpdateMessageList();
	}

	public void SysMessageKill(PhotonPlayer from, PhotonPlayer to, string weapon) {
		GameObject go = Instantiate(prefabKill);
		go.transform.parent = root;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		go.GetComponent<SystemMessageKill>().Initialize(from, to, weapon);

		messages.Add(go);

		UpdateMessageList();
	}
}
