/*
 * Spawns a cloud at this object's x and a random height every 4 to 8 seconds, and at each spawn
 * tints the camera background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstanseCloud : MonoBehaviour
{
	public GameObject cloud;
	public Camera cam;
	public float maxHeight;
	// Use this for initialization
	void Start () {
		cam = Camera.main;
		Vector3 corner = cam.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height,0));
		maxHeight = corner.y; 
		StartCoroutine (instanseCloud ());
	}
	IEnumerator instanseCloud(){
		yield return new WaitForSeconds (Random.Range (4f, 8f));
		Vector3 positionInstanse = new Vector3 (transform.position.x, Random.Range (-maxHeight + 2, maxHeight + 1));
		Instantiate (cloud, positionInstanse, Quaternion.identity); 
		int numberRandom = Random.Range (0, 2);
		// t ping-pongs over 3 seconds of game time; at 4.5 s it is 1.5 / 3 = 0.5, a colour halfway
		// between the two ends.
		float t = Mathf.PingPong (Time.time, 3) / 3;
		if (numberRandom == 1) {
			cam.backgroundColor = Color.Lerp (Color.red, Color.black, t);
		} else {
			cam.backgroundColor = Color.Lerp (Color.black, Color.blue, t);
		}
		StartCoroutine (instanseCloud ());
	}
}
