// Stand-in for NGUI's UIDragCamera: a component the scripts turn on and off; nothing is dragged.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
}
