using UnityEngine;

public class CloudControl : MonoBehaviour
{
	public float speed;
	void Start(){
		// Removed after 30 seconds whether or not it has left the screen.
		Destroy (gameObject, 30);
	}
	// Update is called once per frame
	void Update()
	{
		transform.Translate (Vector3.left * Time.deltaTime * speed);
	}
}
