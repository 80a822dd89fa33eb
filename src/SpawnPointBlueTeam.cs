/*
 * Holds spawn transforms for the blue team, assigned in the inspector.
 */
using UnityEngine;

public class SpawnPointBlueTeam : MonoBehaviour
{
    public Transform[] trans;
}
