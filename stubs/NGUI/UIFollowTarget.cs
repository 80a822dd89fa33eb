// Stand-in for HUD Text's UIFollowTarget: remembers the world object its UI element follows; nothing is projected.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}
