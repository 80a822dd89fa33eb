/*
 * Server notice label that appends an event phrase to the sender's name and removes itself after
 * the inherited duration.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SystemMessageServer : SystemMessage 
{
	public UILabel message;

	private StringBuilder sb = new StringBuilder();

	void Start()
	{
		StartCoroutine("AutoRemove");
	}

	public void Initialize(string senderName, byte type)
	{
		sb.Append(senderName);

		// Types 0, 1, 2 and 9 add a phrase. Any other type shows only the sender name.
		if (type == 0) sb.Append(" Left Room");
		else if (type == 1) sb.Append(" Connected");
		else if (type == 2) sb.Append(" Disconnected");
		else if (type == 9) 
		{
			sb.Append(" Banned!");
			// Only bans recolour the label; other types keep its existing colour.
			message.color = Color.red;
		}
		
		message.text = sb.ToString();
		// Clears the builder for the next message.
		sb.Length = 0;
	}

	public override IEnumerator AutoRemove()
	{
		return base.AutoRemove();
	}

	public override void Remove()
	{
		base.Remove();
	}
}
