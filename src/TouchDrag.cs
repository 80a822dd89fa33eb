/*
 * Rotates this object about the camera's up axis while the mouse drags it, then lets it keep
 * spinning and slow down after release.
 */
using UnityEngine;

public class TouchDrag : MonoBehaviour
{
    private bool dragging;
    
    public float rotationSpeed = 10.0f;
    public float lerpSpeed = 1.0f;

    private Vector3 speed = new Vector3();
    private Vector3 avgSpeed = new Vector3();

    public void Initialize()
    {
        transform.eulerAngles = Vector3.zero;
    }

    void OnMouseDown()
    {
        dragging = true;
        // Each drag smooths its own speed, so a tap without moving releases no spin.
        avgSpeed = Vector3.zero;
    }

    void Update()
    {
        // While held, the mouse axes are smoothed into avgSpeed; on release that average becomes
        // the spin speed, which then decays toward zero at a rate set by lerpSpeed.
        if (Input.GetMouseButton(0) &&
            dragging)
        {
            speed = new Vector3(-Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0.0f);
            avgSpeed = Vector3.Lerp(avgSpeed, speed, Time.deltaTime);
        }
        else
        {
            if (dragging == true)
            {
                speed = avgSpeed;
                dragging = false;
            }

            float t = Time.deltaTime * lerpSpeed;

            speed = Vector3.Lerp(speed, Vector3.zero, t);
        }

        transform.Rotate(Camera.main.transform.up * speed.x * rotationSpeed, Space.World);
    }
}
