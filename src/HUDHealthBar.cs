using UnityEngine;

/// <summary>
/// The bar HealthBar builds under HUDRootHealthBar; HealthBar sets healthProgress.value.
/// </summary>
public class HUDHealthBar : MonoBehaviour {

	public UISlider healthProgress;
}
