using UnityEngine;

// DECLARATIONS ONLY: the stage issue writes the behaviour.
public class ObjectExplode : MonoBehaviour
{
	public void TurnOn(PhotonPlayer owner, int amount) { }
}
