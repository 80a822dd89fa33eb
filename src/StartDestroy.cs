/*
 * Destroys its object once the particle system and all its children have finished, checking every
 * half second.
 */
using UnityEngine;
using System.Collections;

public class StartDestroy : MonoBehaviour
{
    public ParticleSystem particle;

    void OnEnable()
    {
        StartCoroutine(CheckIfAlive());
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            if (!particle.IsAlive(true))
            {
                Destroy(gameObject);
            }
        }
    }
}
