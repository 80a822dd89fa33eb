/*
 * In the editor, draws a yellow polyline through the listed transforms in order so a path can be
 * seen in the scene view.
 */
using UnityEngine;

public class TestDrawGizmo : MonoBehaviour
{
	public System.Collections.Generic.List<Transform> path = new System.Collections.Generic.List<Transform>();
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		
		for (int i = 0; i < path.Count; ++i)
		{
			// Each point links to the next one, so n points give n-1 segments, and a list with
			// fewer than two points draws nothing.
			if (i + 1 < path.Count)
			{
				Gizmos.DrawLine(path[i].position, path[i + 1].position);
			}
		}
	}
}
