/*
 * Holds spawn transforms for the red team, assigned in the inspector.
 */
using UnityEngine;

public class SpawnPointRedTeam : MonoBehaviour 
{
    public Transform[] trans;
}
