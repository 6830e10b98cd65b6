/*
 * Moves this crosshair to the mouse each frame and keeps it on screen, inset by half its size.
 */
using UnityEngine;

public class amsShootFolow : MonoBehaviour
{
	public Camera cam;
	public float maxWeith, maxHeith;
	public float speed_Joy;
	void Awake(){
		cam = Camera.main;
		Vector3 cam_sreenWith = cam.ScreenToWorldPoint (new Vector3( Screen.width, Screen.height,0));
		Renderer re = GetComponent<Renderer> ();
		maxWeith = cam_sreenWith.x - re.bounds.extents.x;
		maxHeith = cam_sreenWith.y - re.bounds.extents.y;
	}
	void Update(){
		followMouse ();
	}
	void followMouse(){
		Vector3 mouse=cam.ScreenToWorldPoint (Input.mousePosition);
		mouse.z = 0;
		// Vector3.Lerp clamps t to 1, so a value of 50 puts the object exactly on the cursor.
		transform.position = Vector3.Lerp (transform.position, mouse,50);

		transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -maxWeith, maxWeith), Mathf.Clamp (transform.position.y, -maxHeith, maxHeith), 0);
	}
}
