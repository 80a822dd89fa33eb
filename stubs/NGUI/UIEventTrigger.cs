// Stand-in for NGUI's UIEventTrigger: runs its onClick delegates for the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	/// <summary>The trigger whose list is running.</summary>
	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected virtual void OnClick() { Run(onClick); }

	void Run(List<EventDelegate> list)
	{
		UIEventTrigger previous = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = previous; }
	}
}
