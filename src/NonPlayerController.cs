/*
 * Moves a character along a shared waypoint list while the player is within activeDistance, and
 * ends the mission with success on reaching the last waypoint or failure when health reaches zero.
 * Start reads the waypoints from a TestDrawGizmo found in the scene. Each Update either steers
 * toward the next waypoint or halts, then checks for arrival. OnDamage is marked as a Photon RPC;
 * it lowers health and updates both the character's health bar and the mission panel's health bar.
 */
using UnityEngine;

public class NonPlayerController : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animation anim;
    public HealthBar healthBar;

    public float activeDistance;
    public float health;
    private float maxHealth;

    TestDrawGizmo pathGizmo;
    int curIdx;
    int nextIdx;
    int endIdx;

    bool isDeath = false;

    void Start()
    {
        Debug.Log("NonPlayerController - Start");

        // The inspector value of health is taken as the maximum; OnDamage reports health as a
        // fraction of it.
        maxHealth = health;
        healthBar.UpdateHealthBar(1f);

        InitPath();
    }

    void Update()
    {
        if (isDeath)
        {
            return;
        }

        if (CanMove())
        {
            Move();
        }
        else
        {
            Stop();
        }

        CheckPath();
    }

    private void LateUpdate()
    {
    }

    private void InitPath()
    {
        Debug.Log("InitPath");

        pathGizmo = FindObjectOfType<TestDrawGizmo>();
        curIdx = -1;
        nextIdx = 0;
        // For a path of 3 points, endIdx is 2.
        endIdx = pathGizmo.path.Count - 1;
    }

    bool CanMove()
    {
        if (Vector3.Distance(Singleton<GameManager>.Instance.player.transform.position, transform.position) <= activeDistance)
        {
            return true;
        }
        return false;
    }

    private void Move()
    {
        // While the player is in range this runs every frame, so the destination is re-issued each
        // time.
        agent.ResetPath();
        agent.SetDestination(pathGizmo.path[nextIdx].position);
        agent.Resume();
        anim.Play("Run");
    }

    private void Stop()
    {
        agent.Stop();
        anim.Play("Idle");
    }

    void CheckPath()
    {
        if (Vector3.Distance(pathGizmo.path[nextIdx].position, transform.position) <= 0.5f)
        {
            curIdx = nextIdx;
            nextIdx++;

            // Clamping makes the final index repeat. With 3 points, reaching point 2 gives curIdx
            // 2 and nextIdx 2, which the next check reads as the end of the path.
            if (nextIdx >= endIdx)
            {
                nextIdx = endIdx;
            }

            if (curIdx == nextIdx)
            {
                // Disabling the component stops Update, so the character stops moving and the path
                // is no longer checked.
                this.enabled = false;
                Singleton<GameManager>.Instance.missionSuccess = true;
                Singleton<GameManager>.Instance.state = State.Over;
            }
        }
    }

    [PunRPC]
    public void OnDamage(float damage, Transform from)
    {
        if (isDeath)
        {
            return;
        }

        health -= damage;
        if (health <= 0f)
        {
            // From here on, Update and any later OnDamage calls return at once.
            isDeath = true;
            health = 0f;
            agent.Stop();
            Singleton<GameManager>.Instance.missionSuccess = false;
            Singleton<GameManager>.Instance.state = State.Over;
        }

        float healthPercent = health / maxHealth;
        healthBar.UpdateHealthBar(healthPercent);
        Singleton<GameManager>.Instance.panelMissionType.missionType3_HealthBar.value = healthPercent;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, activeDistance);
    }
}
