using UnityEngine;

public class bumControl : MonoBehaviour
{
	
	// Use this for initialization
	void Start () {
		// Removes the muzzle flash after a quarter of a second.
		Destroy (gameObject, 0.25f);
	}
}
