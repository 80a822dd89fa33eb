using UnityEngine;

// DECLARATIONS ONLY: the stage issue writes the behaviour.
public class FPSMotor : MonoBehaviour
{
	public enum HandType { LeftHanded, RightHanded }
	public enum GUIPad { None, Slide, AnalogPad }

	public HandType HandStyle;
	public GUIPad LeftGUIPadStyle;
	public GUIPad RightGUIPadStyle;
	public int yDirection = 1;
	public Vector2 HalfScreen;
	public Vector2 scale = new Vector2(1, 1);

	public void InitControl() { }
}
