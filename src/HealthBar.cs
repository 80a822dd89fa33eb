/*
 * Builds a health bar from the prefab under the shared HUD root in Awake, makes it follow the
 * target, and lets callers set its fill.
 */
using UnityEngine;

public class HealthBar : Photon.MonoBehaviour
{
    public GameObject prefab;
    public Transform target;

    HUDHealthBar mhealthBar;
    void Awake()
    {
        if (HUDRootHealthBar.go == null)
        {
            Debug.LogError("HUDRootPlayerName 을 찾을 수 없습니다.");
            return;
        }

        // Template 을 만듭니다.
        GameObject go = NGUITools.AddChild(HUDRootHealthBar.go, prefab);
        // UpdateHealthBar writes through this reference, so it needs Awake to have passed the root
        // check.
        mhealthBar = go.GetComponentInChildren<HUDHealthBar>();
		UIFollowTarget followTarget = go.AddComponent<UIFollowTarget>();
		followTarget.target = target;

    }

	public void UpdateHealthBar(float value)
	{
		mhealthBar.healthProgress.value = value;
	}



}
