/*
 * Tracks hit points and sends signals on hits, deaths and headshot deaths. The component's enabled
 * flag doubles as the regeneration switch. Awake turns it off, OnDamage turns it on when
 * regenerateSpeed is positive, and OnEnable then starts the Regenerate coroutine if regenerate is
 * set. Regeneration and death both turn it back off.
 */
using UnityEngine;
using System.Collections;

public class Health : MonoBehaviour
{
	public float maxHealth;
	public float health;
	public bool regenerate;
	public float regenerateSpeed = 0.1f;
    public bool invicible;

    public bool dead;
    private float lastDamageTime;
	public SignalSender hitSignals;
	public SignalSender deathSignals;
	public SignalSender headshotSignals;

	void Awake()
	{
		// Starting disabled means regeneration begins only after the first damage re-enables the
		// component.
		enabled = false;
		health = maxHealth;
	}
	void OnEnable()
	{
		if (!regenerate) return;
		StartCoroutine(Regenerate());
	}
	IEnumerator Regenerate()
	{
		if(regenerateSpeed>0)
		while (enabled)
		{
			// Healing waits until three seconds have passed since the last hit. Each one-second
			// tick then adds regenerateSpeed, so the default 0.1 restores 1 point in 10 seconds.
			if (Time.time > lastDamageTime + 3)
			{
				health += regenerateSpeed;
				if (maxHealth <= health)
				{
					health = maxHealth;
					// Disabling here ends the while loop on its next check and stops regeneration
					// at full health.
					enabled = false;
				}
			}
			yield return new WaitForSeconds(1);
		}
	}

	public void OnDamage(float amount, bool headshot = false)
	{
        Debug.Log("OnDamage : " + amount);

        if (invicible)
            return;

        if (dead)
            return;

        health -= amount;
		// Hit signals fire before the death check, so a fatal hit sends both a hit signal and a
		// death signal.
		hitSignals.SendSignals(this);
		lastDamageTime = Time.time;
		if(regenerateSpeed>0)
			enabled = true;
		if (health <= 0)
		{
			health = 0;
			dead = true;
			enabled = false;
			if (headshot)
				headshotSignals.SendSignals(this);
			else
				deathSignals.SendSignals(this);
		}
	}
}
