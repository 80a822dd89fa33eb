// Stand-in for NGUI's UIDraggableCamera: keeps the scale a drag would move its camera by; nothing is dragged.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	/// <summary>How much a drag moves the camera on each axis.</summary>
	public Vector2 scale = new Vector2(1f, 1f);
}
