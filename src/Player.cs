/*
 * Left click fires one of five rounds, spawns a muzzle effect, and raycasts from the cursor to
 * remove an Enemy for a point. Right click reloads all rounds. Both are ignored after game over.
 */
using UnityEngine;
using UnityEngine.UI;
public class Player : MonoBehaviour
{
	public GameObject no;
	public AudioClip auGun2;
	public AudioClip auGun;
	public AudioClip auVit;
	public AudioClip auHetDan;
	public AudioClip auNapDan;
	public int Score;
	public CanvasControl can;
	public GameObject[] bullte;
	public int numberShoot;
	public GameObject bum;
	public Transform positionBum;
	AudioSource aus;
	void Awake(){
		aus = GetComponent<AudioSource> ();
		Score = 0;
		numberShoot = 0;
	}
	void Update(){
		Shoot_Mouse ();
	}

	void Shoot_Mouse(){
		if (Input.GetMouseButtonDown (0) && !can.GameOver) {
			// numberShoot counts the rounds fired and indexes bullte, so bullte needs at least
			// five entries. At five, a click only plays the empty sound.
			if (numberShoot < 5 && numberShoot >= 0) {
				Instantiate (bum, positionBum.position,Quaternion.identity);
				bullte [numberShoot].SetActive (false);
				numberShoot++;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit,100)){
					if (!can.GameOver) {
					if (hit.collider.gameObject.tag == "Enemy") {
							Score++;
							aus.clip = auVit;
							aus.Play ();
							Destroy (hit.collider.gameObject);
							// The effect reads the enemy's position after Destroy, which still
							// works because Unity removes the object at the end of the frame.
							Destroy (Instantiate (no, hit.collider.gameObject.transform.position, Quaternion.identity), 0.5f);

						}
					} 
				} else if(can.GameOver){
					aus.clip = auGun;
					aus.Play ();	
				}else{
					aus.clip = auGun2;
					aus.Play ();	
				}
			} else {
				aus.clip = auHetDan;
				aus.Play ();
			}
		} else if (Input.GetMouseButtonDown (1) && !can.GameOver) {
			aus.clip = auNapDan;
			aus.Play ();
			numberShoot = 0;
			foreach (GameObject b in bullte) {
				b.SetActive (true);
			}

		}
	}
}
