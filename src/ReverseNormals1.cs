/*
 * Does nothing when attached, as Start and Update are both empty.
 */
using UnityEngine;

public class ReverseNormals1 : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
