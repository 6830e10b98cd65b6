/*
 * Moves a bird sideways each physics step and lifts it whenever it sinks below a floor picked at
 * spawn.
 */
using UnityEngine;

public class BirdControl : MonoBehaviour
{
	public float speed;
	float minJump;
	public float maxJump;
	public float jumpUp;
	Rigidbody rigi;
	void Awake(){
		float minJumpRandom = Random.Range (1f, 2.6f);
		// The floor is 1 to 2.6 units below the spawn height, so spawning at y 3 with a roll of 2
		// gives a floor of 1.
		minJump = transform.position.y - minJumpRandom;
		rigi = GetComponent<Rigidbody> ();
		Destroy (gameObject, 10);
	}
	// Update is called once per frame
	void FixedUpdate()
	{
		move ();
	}
	void move(){
		transform.Translate (Vector3.right * Time.deltaTime * speed);
		if (transform.position.y < minJump) {
			rigi.AddForce (Vector3.up * jumpUp);
		}
	}
}
