/*
 * Spawns birds from a random prefab, first moving this spawner to a random height, then waiting a
 * random delay. The delay is shorter when a SceneSecurity object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstanseControl : MonoBehaviour
{
	public GameObject[] bird;
	float maxHeight;
	public Camera cam;
	public float rotationBird;
	public GameObject SceneSe;

	// Use this for initialization
	void Awake(){
		SceneSe = GameObject.FindGameObjectWithTag ("SceneSecurity");
		cam = Camera.main;
		Vector3 widthScreen = new Vector3 (Screen.width, Screen.height, 0);
		Vector3 world = cam.ScreenToWorldPoint (widthScreen);
		Renderer re = bird [0].GetComponent<Renderer> ();
		// The top limit keeps half the bird's height plus 2 units under the screen's top edge,
		// measured on the first prefab only.
		maxHeight = world.y - re.bounds.extents.y - 2;
	}
	void Start () {
		StartCoroutine (spawnBird ());
	}
	void transUpdate(){
		Vector3 spawnPoint = transform.position;
		// The range runs from -maxHeight to maxHeight + 3, so birds may spawn up to 3 units above
		// the top limit.
		spawnPoint.y = Random.Range (-maxHeight, maxHeight + 3);
		spawnPoint.z = 0;
		transform.position = spawnPoint;
	}
	IEnumerator spawnBird(){
		transUpdate ();
		int numberRandomInst = Random.Range (0, bird.Length);
		GameObject newBird=Instantiate (bird[numberRandomInst], transform.position, Quaternion.identity);
		newBird.transform.rotation = Quaternion.Euler (0, rotationBird, 0);
		// The delay is 0.5 to 3 seconds with a SceneSecurity object and 1.5 to 4 seconds without
		// one.
		if (SceneSe) {
			yield return new WaitForSeconds (Random.Range (0.5f, 3f));
		} else {
			yield return new WaitForSeconds (Random.Range (1.5f, 4f));
		}
		StartCoroutine (spawnBird ());
	}
}
