/*
 * Holds inspector references to an achievement panel, its root transform and a new-item icon
 * sprite.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour {

	public GameObject achieveUI;
	public Transform root;
	public UISprite newIconNew;

	public void Initialize() {
	}

	private void UpdateAchievementList() {
	}
}
