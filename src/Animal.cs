/*
 * Holds per-animal tuning values that other components read; it has no behaviour.
 */
using UnityEngine;

public class Animal  : MonoBehaviour {

	public string name;
	public string description;
	public bool isLocked;
	public float energy = 1f;
	public float stamina;
	public float maxSpeed;
	public float magic;
	public float maxWalkSpeed;
}
