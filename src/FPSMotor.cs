using UnityEngine;

/// <summary>
/// The touch pads and the body of the player. The move pad is the left half of the screen for the
/// right-handed layout (fire on the right) and the right half for the left-handed one; the look pad
/// is the other half. A pad whose side has the style None gives nothing. FPSController reads the
/// pads and moves the player through Move and Jump.
/// </summary>
public class FPSMotor : MonoBehaviour
{
	public enum HandType { LeftHanded, RightHanded }
	public enum GUIPad { None, Slide, AnalogPad }

	public HandType HandStyle = HandType.RightHanded;
	public GUIPad LeftGUIPadStyle = GUIPad.AnalogPad;
	public GUIPad RightGUIPadStyle = GUIPad.Slide;
	public int yDirection = 1;
	public Vector2 HalfScreen;
	public Vector2 scale = new Vector2(1, 1);

	public float moveSpeed = 4f;
	public float lookSpeed = 20f;
	public float jumpSpeed = 5f;
	public float gravity = 15f;

	private bool moveOnLeft = true;
	private float height;
	private float fallSpeed;

	void Awake()
	{
		InitControl();
	}

	/// <summary>
	/// Lays the pads out for HandStyle. HalfScreen is the screen centre in pixels, and scale the
	/// screen against the 1280x720 layout, so spread in layout pixels fits any screen.
	/// </summary>
	public void InitControl()
	{
		HalfScreen = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		scale = new Vector2(Screen.width / 1280f, Screen.height / 720f);
		moveOnLeft = HandStyle == HandType.RightHanded;
	}

	public Vector2 MovePad { get { return Pad(moveOnLeft ? LeftGUIPadStyle : RightGUIPadStyle, "Horizontal", "Vertical"); } }
	public Vector2 LookPad { get { return Pad(moveOnLeft ? RightGUIPadStyle : LeftGUIPadStyle, "Mouse X", "Mouse Y"); } }

	Vector2 Pad(GUIPad style, string x, string y)
	{
		if (style == GUIPad.None) return Vector2.zero;
		return new Vector2(Input.GetAxis(x), Input.GetAxis(y));
	}

	public bool grounded { get { return height <= 0 && fallSpeed <= 0; } }

	/// <summary>
	/// Walks along the player's facing: pad y forward, pad x sideways, at moveSpeed for a full pad.
	/// </summary>
	public void Move(Vector2 pad)
	{
		transform.position += transform.rotation * new Vector3(pad.x, 0, pad.y) * moveSpeed * Time.deltaTime;
	}

	public void Jump()
	{
		fallSpeed = jumpSpeed;
	}

	/// <summary>
	/// Carries a jump on and brings the player down to the height it left from; true on the frame
	/// it lands.
	/// </summary>
	public bool Fall()
	{
		if (grounded) return false;

		fallSpeed -= gravity * Time.deltaTime;
		float step = Mathf.Max(fallSpeed * Time.deltaTime, -height);
		height += step;
		transform.position += Vector3.up * step;

		if (height > 0) return false;
		fallSpeed = 0;
		return true;
	}
}
