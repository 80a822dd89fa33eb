// Stand-in for NGUI's SpringPanel: moves its object's local position towards target each frame, then turns itself off.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>Starts (or retargets) the spring on go, adding the component when it is missing.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		float delta = Time.unscaledDeltaTime;
		Vector3 after = Vector3.Lerp(transform.localPosition, target, SpringFactor(strength, delta));
		if ((target - after).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}

	/// <summary>How far a spring of this strength closes the gap in delta seconds (1 ms steps).</summary>
	static float SpringFactor(float strength, float delta)
	{
		if (delta > 1f) delta = 1f;
		int ms = (int)System.Math.Round(delta * 1000f);
		float step = Mathf.Clamp01(0.001f * strength);
		return 1f - (float)System.Math.Pow(1f - step, ms);
	}
}
