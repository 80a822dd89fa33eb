/*
 * Shows one indexed child under a root, either for a set time or until Hide; the timed path also
 * tells TutorialManager the step is done.
 */
using UnityEngine;
using System.Collections;

public class HelperObject : MonoBehaviour
{
    public GameObject root;
    public GameObject[] obj;

    /// <summary>
    /// Hide and the timer switch off only the child at this index, so a second Show before then
    /// leaves the earlier child active.
    /// </summary>
    int showIdx;

    public void Show(int idx, float duration)
    {
        showIdx = idx;

        root.SetActive(true);
        obj[showIdx].SetActive(true);

		if (duration != 0)
		{
        	StartCoroutine("Duration", duration);
		}
    }

    public void Hide()
    {
        obj[showIdx].SetActive(false);
        root.SetActive(false);
    }

    IEnumerator Duration(float t)
    {
        yield return new WaitForSeconds(t);
        obj[showIdx].SetActive(false);
        root.SetActive(false);
        TutorialManager.Instance.Done();
    }

}
