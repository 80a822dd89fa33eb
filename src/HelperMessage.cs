/*
 * Shows a localized tutorial message by key; with a nonzero duration it hides itself after that
 * many seconds and tells TutorialManager the step is done.
 */
using UnityEngine;
using System.Collections;

public class HelperMessage : MonoBehaviour
{
    public UILocalize message;
    public GameObject obj;

    public void Show(string msg, float duration)
    {
        message.key = msg;
        obj.SetActive(true);

		if (duration != 0)
		{
        	StartCoroutine("Duration", duration);
		}
    }
	
    public void Hide()
    {
        obj.SetActive(false);
    }

    IEnumerator Duration(float t)
    {
        yield return new WaitForSeconds(t);
        obj.SetActive(false);
        TutorialManager.Instance.Done();
    }
}
