/*
 * Ends the round when something tagged Enemy enters this object's trigger.
 */
using UnityEngine;

public class P_Nam : MonoBehaviour
{
	public CanvasControl can;
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Enemy") {
			can.eveGameOver ();
		}
	}
}
