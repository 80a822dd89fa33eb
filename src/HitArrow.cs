/*
 * An on-screen arrow that points from the player toward a target, re-aimed every frame. Initialize
 * stores both transforms and sets the angle before showing the sprite that Awake hid, so it first
 * appears already aimed. ContAngle turns Unity's unsigned 0 to 180 angle into a full turn using
 * the side given by AngleDir.
 */
using UnityEngine;
using System.Collections;

public class HitArrow : MonoBehaviour {

	public UISprite arrow;
	private Transform myTransform;
	private Transform player;
	private Transform target;
	private bool onDestroy = false;

	void Awake() {
		myTransform = transform;
		arrow.enabled = false;
	}

	void Update() {
		UpdateAngle();
	}

	public void Initialize(Transform player, Transform target) {
		this.player = player;
		this.target = target;
		UpdateAngle();
		arrow.enabled = true;
	}

	void UpdateAngle() {
		if(player != null && target != null) {
			Vector3 targetDir = target.position - player.position;
			Vector3 fwd = player.forward;
			// Angle in degrees, 0 to 360, measured clockwise from the player's facing as
			// seen from above.
			float angle = ContAngle(fwd, targetDir);
			myTransform.eulerAngles = new Vector3(0f, 0f, angle * -1f);
		}
	}

	public void EndEvent() {
		if(onDestroy) {
			return;
		}
		StartCoroutine("DestroyObject");
	}

	float ContAngle(Vector3 fwd, Vector3 targetDir) {
		float angle = Vector3.Angle(fwd, targetDir);
		if(AngleDir(fwd, targetDir, Vector3.up) == -1) {
			// A target 90° to the left gives 270; a near-zero angle on the left side would become
			// 360 and is wrapped back to 0.
			angle = 360f - angle;
			if(angle > 359.9999f) {
				angle -= 360f;
			}
			return angle;
		} else {
			return angle;
		}
	}

	int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		// The cross product points up when the target is to the right and down when it is to the
		// left; straight ahead or behind yields 0.
		float dir = Vector3.Dot(perp, up);
		if(dir > 0.0f) {
			return 1;
		} else if (dir < 0.0f) {
			return -1;
		} else {
			return 0;
		}
	}

	private IEnumerator DestroyObject() {
		onDestroy = true;
		Destroy(gameObject);
		yield return null;
	}
}
