using UnityEngine;

/// <summary>
/// The floating damage number of a monster, shown for showTime when the damage text option is on.
/// </summary>
public class HitDisplayText : MonoBehaviour {

	public UILabel label;
	public float showTime = 0.5f;

	public void ShowDamage(float damage) {
		if (!Singleton<DataManager>.Instance.gameOption.showDamage) {
			return;
		}
		label.text = ((int)damage).ToString();
		label.gameObject.SetActive(true);
		CancelInvoke("Hide");
		Invoke("Hide", showTime);
	}

	void Hide() {
		label.gameObject.SetActive(false);
	}
}
