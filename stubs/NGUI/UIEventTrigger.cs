// Stand-in for NGUI's UIEventTrigger: runs delegate lists for the OnClick and OnPress messages.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	/// <summary>The trigger whose list is running.</summary>
	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	protected virtual void OnClick() { Run(onClick); }

	protected virtual void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }

	void Run(List<EventDelegate> list)
	{
		UIEventTrigger previous = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = previous; }
	}
}
