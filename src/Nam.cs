/*
 * Walks this object back and forth between the screen edges and makes it jump, with a sound, at
 * random intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nam : MonoBehaviour
{
	public Camera cam;
	public float maxWith;
	public float speed;
	Rigidbody2D rigi;
	public float JumpSpeed;
	public AudioClip auJump;
	AudioSource AdoControl;
	// Use this for initialization
	void Start()
	{
		rigi = GetComponent<Rigidbody2D> ();
		cam = Camera.main;
		Vector3 widthScreen = cam.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		Renderer re = GetComponent<Renderer> ();
		// Half the sprite's width is taken off so the whole sprite stays on screen at the clamp.
		maxWith = widthScreen.x - re.bounds.extents.x;
		AdoControl = GetComponent<AudioSource> ();
		AdoControl.clip = auJump;
		StartCoroutine (Jump());
	}

	// Update is called once per frame
	void Update()
	{
		move ();
	}
	void move(){
		transform.Translate (Vector3.left * Time.deltaTime * speed);
		// Clamping first makes the edge checks below exact. At an edge, the new rotation turns the
		// object, and because Translate moves along local left, it then walks back the other way.
		transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -maxWith, maxWith), transform.position.y, 0);

		if (transform.position.x <= -maxWith) {
			transform.rotation = new Quaternion (0, 180, 0, 0);
		}
		if (transform.position.x >= maxWith) {
			transform.rotation = new Quaternion (0, 0, 0, 1);
		}
	}
	IEnumerator Jump(){
		// The integer overload of Random.Range excludes the maximum, so the wait is 3 or 4
		// seconds.
		yield return new WaitForSeconds (Random.Range (3, 5));
		AdoControl.Play ();
		rigi.AddForce (Vector2.up * JumpSpeed);
		StartCoroutine (Jump ());
	}
}
