/*
 * Two-finger pinch zoom for an NGUI viewport camera. While two or more touches are down, dragging
 * is switched off and the viewport size follows the change in finger spacing. When fewer touches
 * remain, dragging is switched back on.
 */
using UnityEngine;

public class SimplePinchZoom : MonoBehaviour 
{
	public UIViewport viewPort;
	public UIDraggableCamera draggableCamera;
	public float zoomSpeed = 0.005f;
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.touchCount >= 2)
		{
			transform.GetComponent<UIDragCamera>().enabled = false;
			
		    Touch touchZero = Input.GetTouch(0);
		    Touch touchOne = Input.GetTouch(1);
		 
		    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
		    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
		 
		    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
		 
		    // Positive when the fingers move closer. Example: 300 px apart falling to 200 px gives
		    // 100*0.005 = 0.5 added.
		    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
		 
		    viewPort.fullSize += deltaMagnitudeDiff * zoomSpeed;
			// Keeps the size between 0.2 and 1, and the drag scale copies it so panning speed
			// matches the zoom.
			viewPort.fullSize = Mathf.Clamp(viewPort.fullSize, 0.2f, 1);
			
			draggableCamera.scale = new Vector2(viewPort.fullSize, viewPort.fullSize);
		}
		else
		{
			// Re-enables dragging only once, on the first frame after the pinch ends.
			if(transform.GetComponent<UIDragCamera>().enabled == false)
			{
				transform.GetComponent<UIDragCamera>().enabled = true;
				Debug.Log("true");
			}
		}
	}
}
