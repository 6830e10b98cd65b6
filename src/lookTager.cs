/*
 * Each frame, turns this object toward the mouse and then keeps only the negated z part of that
 * rotation, with rotationW as w.
 */
using UnityEngine;

public class lookTager : MonoBehaviour
{
	public Transform tager;
	public float rotationW;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
			Vector3 mouse = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			mouse.z = 0;
			transform.LookAt (mouse);
			transform.rotation = new Quaternion (0, 0, -transform.rotation.z, rotationW);
	}
}
