using UnityEngine;

public class RearraneGrid : MonoBehaviour {

	// Rearranging banner Icons on Splash Screen
	void OnValidate () {
		// OnValidate runs in the editor when values change, so icons are laid out again without
		// entering Play mode.
		gameObject.GetComponent<UIGrid> ().Reposition ();
	}
}
