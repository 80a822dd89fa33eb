using UnityEngine;

public class EtceteraEventListener : MonoBehaviour
{

}
