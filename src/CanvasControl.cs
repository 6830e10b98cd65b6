/*
 * Runs the round's HUD, clock and end screen. Awake picks a mode by looking for an object tagged
 * SceneSecurity. With one, the clock counts up from zero and never ends the round. Without one, it
 * counts down from 30 and calls eveGameOver at zero. eveGameOver shows the panel, saves the best
 * score and freezes time. Update then keeps the panel texts and LevelNext in step with
 * Player.Score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasControl : MonoBehaviour
{
	public GameObject txtTime;
	public GameObject txtScore;
	public int ScoreHight;
	public GameObject pnlGameOver;
	public  Player player;
	public int TimeLeft;
	public GameObject Star;
	public bool GameOver;
	public GameObject txtPnlScore;
	public GameObject txtPnlScoreHight;
	public GameObject SceneSe;
	public GameObject txtTimeLife;
	public GameObject LevelNext;
	// Use this for initialization
	void Awake () {
		SceneSe = GameObject.FindGameObjectWithTag ("SceneSecurity");
		if (SceneSe != null) {
			TimeLeft = 0;
			Debug.Log ("SceneSecu");
		} else {
			TimeLeft = 30;
		}
		// This is reset because eveGameOver leaves the global timeScale at 0, and a reloaded scene
		// would otherwise stay frozen.
		Time.timeScale = 1;
		Star.GetComponent<AudioSource> ().Play ();
		GameOver = false;
		// This is 0 when no best score has been saved yet.
		ScoreHight = PlayerPrefs.GetInt ("ScoreHight");
		StartCoroutine (timeUpdate ());
	}
	
	// Update is called once per frame
	void Update () {
		txtTime.GetComponent<Text> ().text = "Time\n" + TimeLeft;
		txtScore.GetComponent<Text> ().text = "Score\n" + player.Score;
		if (GameOver) {
			// Only a higher score overwrites the stored best, and later frames then skip the
			// write.
			if (player.Score > ScoreHight) {
				ScoreHight = player.Score;
				PlayerPrefs.SetInt ("ScoreHight", ScoreHight);
			}
			txtPnlScore.GetComponent<Text> ().text = "Score\n" + player.Score;
			txtPnlScoreHight.GetComponent<Text> ().text = "Score Hight\n" + ScoreHight;
			// Twenty points or more shows LevelNext; below that it stays hidden.
			if (player.Score >= 20) {
				if (LevelNext != null) {
					LevelNext.SetActive (true);
				}
			} else {
				if (LevelNext != null) {
					LevelNext.SetActive (false);
				}
			}
		}
	}
	public void eveGameOver(){
		GameOver = true;
		Star.GetComponent<AudioSource> ().Stop ();
		pnlGameOver.SetActive (true);
		if (SceneSe != null) {
			txtTimeLife.SetActive (true);
			txtTimeLife.GetComponent<Text> ().text = "Time Life\n" + TimeLeft;
		} else if(txtTimeLife.gameObject != null){
			txtTimeLife.SetActive (false);
		}
		if (player.Score >= 20) {
			if (LevelNext != null) {
				LevelNext.SetActive (true);
			}
		} else {
			if (LevelNext != null) {
				LevelNext.SetActive (false);
			}
		}
		txtPnlScore.GetComponent<Text> ().text = "Score\n" + player.Score;
		txtPnlScoreHight.GetComponent<Text> ().text = "Score Hight\n" + ScoreHight;
		PlayerPrefs.SetInt ("ScoreHight", ScoreHight);
		PlayerPrefs.Save ();
		// A timeScale of zero stops physics and the scaled WaitForSeconds in timeUpdate, so the
		// clock freezes on the end screen.
		Time.timeScale = 0;
	}
	public void btnReset(){
		SceneManager.LoadScene ("main");
	}
	public void btnReset_Security(){
		SceneManager.LoadScene ("Security");
	}
	public void btnQuit(){
		Application.Quit ();
	}
	public void btnBackMenu(){
		SceneManager.LoadScene ("start");
	}
	public void btnLevetNext(){
		SceneManager.LoadScene ("Security");
	}
	IEnumerator timeUpdate (){
		yield return new WaitForSeconds (1);
		if (GameObject.FindGameObjectWithTag ("SceneSecurity") != null) {
			TimeLeft++;
		} else {
			TimeLeft--;
			if (TimeLeft <= 0) {
				eveGameOver ();
			}
		}
		// Each tick starts a fresh coroutine instead of looping, so the chain runs for as long as
		// this object lives.
		StartCoroutine (timeUpdate ());
	}
}
