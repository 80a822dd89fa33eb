// Stand-in for NGUI's UIDragCamera: passes the OnDrag message of its object on to a UIDraggableCamera while enabled.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && draggableCamera != null) draggableCamera.Drag(delta);
	}
}
