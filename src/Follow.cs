using UnityEngine;

public class Follow : MonoBehaviour {
	public Vector3 destination;
	// Use this for initialization
	private void Start()
    {
	    // Start always overwrites the Inspector value of destination, so an edited destination
	    // only takes effect once Update runs.
	    destination =  new Vector3 (-20.8f, 0.0f, 0.0f);
	    GetComponent<NavMeshAgent>().destination = destination;
		
	}

	// Update is called once per frame
	private void Update()
    {
	    // Re-sends destination every frame, so changing the field at runtime redirects the agent
	    // on the next frame.
	    GetComponent<NavMeshAgent>().destination = destination;
    }
}
