using UnityEngine;

public class selfdestruction : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes this object 3.2 seconds after it starts.
		Destroy(gameObject, 3.2f);
	}

}
