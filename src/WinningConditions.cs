using UnityEngine;

/// <summary>
/// Holds the selected mission mode; the mission result methods have empty bodies.
/// </summary>
public class WinningConditions : MonoBehaviour
{
    public enum Mode
    {
	Attack,
	Defense,
	Search,
	Rescue
	}

	public Mode gameMode = Mode.Attack;

	// Use this for initialization
	void Start ()
	{
	}	


	// Update is called once per frame
	void Update ()
	{
	}

	// User successfully completed the mission
	void MissionSuccess()
	{
	}

	// failed mission --------------------------------
	public void MissionFailure()
	{
	}
}
