using UnityEngine;

/// <summary>
/// Moves this object after the look input to give weapon sway, easing it back toward its starting
/// position.
/// </summary>
public class DelayEffect : MonoBehaviour
{
	public FPSController fpsController;
	public float amount = 0.02f;
	public float maxAmount = 0.03f; //최대 흔들림 정도
	public float smooth = 3f; //최대 값까지 눈금의 수치. 여기서 값이 커질수록 최대 값에 대한 오브젝트 값은 적어짐.
	private Vector3 def;
	// Use this for initialization
	void Start ()
	{
		// The rest position is captured once, so later moves of the parent do not change it.
		def = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{
		float X = fpsController.InputX * amount;
		float Y = fpsController.InputY * amount;
		// Each axis is clamped separately; with amount 0.02 and maxAmount 0.03, an input of 2
		// gives 0.04, which is clamped to 0.03.
		if(X > maxAmount) X = maxAmount;
		if(X < -maxAmount) X = -maxAmount;
		if(Y > maxAmount) Y = maxAmount;
		if(Y < -maxAmount) Y = -maxAmount;
		
		Vector3 targetPos = new Vector3(def.x + X, def.y + Y, def.z);
		
		// Lerp by deltaTime times smooth; at 60 fps and smooth 3 it moves about 5% of the
		// remaining gap each frame.
		transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.deltaTime * smooth);
	}
}
