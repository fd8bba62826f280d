/*
 * Makes a character wander between waypoints on a NavMesh and feeds its horizontal speed to the
 * Animator. Navigation starts on enable only in WORKMER mode, or when SetNavTranforms supplies new
 * waypoints. StartNavigation must run before Update, because Update reads the agent and animator
 * it caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NaviRoam : MonoBehaviour
{

    public List<Transform> NavMeshTransforms;

    private NavMeshAgent nma;
    private Animator _animator;
    public float _intervalTime = 0.5f;

    public NpcPattern pattern = NpcPattern.NPC;

    private void StartNavigation()
    {
        nma = gameObject.GetComponent<NavMeshAgent>();
        nma.SetDestination(NavMeshTransforms[Random.Range(0, NavMeshTransforms.Count)].position);
        _animator = GetComponent<Animator>();
        StartCoroutine(Brain());
    }

    void OnDisable()
    {
        StopCoroutine(Brain());
    }

    void Oops()
    {

    }

    void OnEnable()
    {
        if (pattern == NpcPattern.WORKMER)
        {
            StartNavigation();
        }
    }

    private IEnumerator Brain()
    {
        while (true)
        {
            // While more than 2 units remain, Random.Range(0, 10000) gives 0–9999: values of 1000
            // or more (90%) keep walking and check again after _intervalTime, and values below
            // 1000 stop the agent before the choice below.
            if (nma.remainingDistance > 2.0f)
            {
                int rndNextMove = Random.Range(0, 10000);
                if (rndNextMove >= 1000)
                {
                    yield return new WaitForSeconds(_intervalTime);
                    continue;
                }

                nma.Stop();
                yield return new WaitForSeconds(_intervalTime);
            }

            int rnd = Random.Range(0, 10000);
            // Values 0–2999 (30%) head to a new random waypoint; the rest stop the agent and wait.
            if (rnd < 3000)
            {
                nma.SetDestination(NavMeshTransforms[Random.Range(0, NavMeshTransforms.Count)].position);
                yield return null;
            }
            else
            {
                nma.Stop();
                yield return new WaitForSeconds(_intervalTime);
            }
            yield return new WaitForSeconds(_intervalTime);
        }
    }

    void Update()
    {
        Vector3 vel = nma.velocity;
        // Only x and z count, so vertical motion does not change Speed.
        float spd = new Vector2(vel.x, vel.z).magnitude;

        _animator.SetFloat("Speed", spd);
    }

    public void SetNavTranforms(Transform[] trans)
    {
        NavMeshTransforms = new List<Transform>(trans);
        StartNavigation();
    }
}
