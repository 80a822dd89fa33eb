/*
 * Carries no data or behaviour of its own; it only marks the object it is attached to.
 */
using UnityEngine;

public class SafeZone : MonoBehaviour
{
}
