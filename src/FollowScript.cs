/*
 * Moves a NavMesh agent through the targets array in a loop, advancing when it is within 0.1 units
 * of the current target. A timed flag blocks that check for 1 second after start and for 0.5
 * seconds after each advance, so one arrival advances the index only once.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour
{
    private NavMeshAgent agent;
    public Transform[] targets;
    private int index;
    private bool flag;

    // Use this for initialization
    void Start()
    {
        flag = false;
        index = 0;
        agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(targets[0].position);
        Invoke("EnableFlag", 1f);
    }
	
    public void EnableFlag()
    {
        flag = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (flag == true && agent != null && agent.remainingDistance <= 0.1f)
        {
            flag = false;
            Invoke("EnableFlag", 0.5f);
            Debug.Log("Current Index: " + index);
            index++;
            // Wraps back to the first target, e.g. with 3 targets the index goes 0, 1, 2, 0.
            index = index % targets.Length;
            agent.SetDestination(targets[index].position);
        }
    }
}
