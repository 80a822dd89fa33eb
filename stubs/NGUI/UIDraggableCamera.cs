// Stand-in for NGUI's UIDraggableCamera: moves its camera's object by dragged amounts times scale.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	/// <summary>How much a drag moves the camera on each axis.</summary>
	public Vector2 scale = new Vector2(1f, 1f);

	/// <summary>A drag of delta pixels moves the camera the other way, scaled.</summary>
	public void Drag(Vector2 delta)
	{
		transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}
}
