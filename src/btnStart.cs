/*
 * Menu button handlers: start loads main, how-to-play loads HowToPlay, back returns to start, and
 * quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class btnStart : MonoBehaviour
{
	public void evenStart(){
		SceneManager.LoadScene ("main");
	}
	public void evenQuit(){
		Application.Quit ();
	}
	public void evenHowToPlay(){
		SceneManager.LoadScene ("HowToPlay");
	}
	public void evenBack(){
		SceneManager.LoadScene ("start");
	}
}
