/*
 * Drives the scenes as Program builds them: each test loads a scene through Program.Register and a
 * first Engine.Frame, plays it with Program.Run commands or single frames, and checks names and
 * positions in Engine.objects, Text contents, Engine.played and PlayerPrefs. The helpers find
 * objects by name, turn world positions into rounded screen pixels through the main camera, and
 * aim a click at one bird. Engine, Time, Input and PlayerPrefs are static, so state carries
 * between tests: Time.time never goes back, and a test that quits resets Application.hasQuit
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scenes as the start builds them, played through its commands and the stand-in's frames.
public class GameTests
{
	static void Load (string scene)
	{
		Program.Register ();
		SceneManager.LoadScene (scene);
		Engine.Frame ();
		// Drops the sounds of loading, so asserts see only what the test caused.
		Engine.played.Clear ();
	}

	// With the bird spawners off, no bird ends the game.
	static void LoadWithoutBirds (string scene)
	{
		Load (scene);
		// The inactive spawners birdsLeft and birdsRight get no Start or Update calls.
		Engine.objects.Where (o => o.name.StartsWith ("birds")).ToList ().ForEach (o => o.SetActive (false));
	}

	static void Wait (float seconds) => Program.Run ("wait " + seconds);
	static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name);
	static string Text (string name) => Find (name).GetComponent<Text> ().text;
	static List<GameObject> Named (string name) => Engine.objects.Where (o => o.name == name).ToList ();
	static (float x, float y) Pixel (GameObject o)
	{
		var p = Camera.main.WorldToScreenPoint (o.transform.position);
		return (MathF.Round (p.x), MathF.Round (p.y));
	}
	static bool GameOver => Find ("canvas").GetComponent<CanvasControl> ().GameOver;
	static int Rounds => Engine.objects.Count (o => o.name.StartsWith ("bullet") && o.active);

	// Clicks a bird that is on the screen and clear of the others, and returns it.
	static GameObject ShootBird ()
	{
		// A bird qualifies inside a 30-pixel margin and more than 1.2 world units in x from every
		// other bird, so the click lands on it alone.
		Func<GameObject, bool> clear = b => Pixel (b).x is > 30 and < 770 && Pixel (b).y is > 30 and < 570
			&& Named ("bird").All (o => o == b || Math.Abs (o.transform.position.x - b.transform.position.x) > 1.2f);
		while (!Named ("bird").Any (clear))
			Wait (0.1f);
		var bird = Named ("bird").First (clear);
		Program.Run ($"click {Pixel (bird).x} {Pixel (bird).y}");
		Engine.Frame ();
		return bird;
	}

	[Fact]
	public void MenuButtonsLoadTheScenesAndQuit ()
	{
		Load ("start");
		foreach (var (button, scene) in new[] { ("evenHowToPlay", "HowToPlay"), ("evenBack", "start"), ("evenStart", "main") }) {
			Program.Run (button);
			Assert.Equal (scene, Engine.scene);
		}
		Load ("start");
		Program.Run ("evenQuit");
		Assert.True (Application.hasQuit);
		Application.hasQuit = false;
	}

	[Fact]
	public void CountdownRoundEndsAtZeroAndFreezes ()
	{
		Load ("main");
		// 1.02 seconds is 51 frames, just past one second.
		Wait (1.02f);
		Assert.Equal ("Time\n29", Text ("txtTime"));
		Wait (30);
		Assert.True (GameOver);
		Assert.True (Find ("pnlGameOver").active);
		Assert.False (Find ("txtTimeLife").active);
		Assert.False (Find ("LevelNext").active);
		var birds = Named ("bird").Select (b => b.transform.position.y).ToList ();
		Wait (2);
		Assert.Equal ("Time\n0", Text ("txtTime"));
		// Two more seconds leave every bird at the same height.
		Assert.Equal (birds, Named ("bird").Select (b => b.transform.position.y));
	}

	[Fact]
	public void ShootingScoresUsesFiveRoundsAndReloads ()
	{
		Load ("main");
		var bird = ShootBird ();
		Assert.Equal ("Score\n1", Text ("txtScore"));
		Assert.DoesNotContain (bird, Engine.objects);
		Assert.NotNull (Find ("no"));
		Assert.Equal (new[] { "auVit" }, Engine.played);
		for (int shot = 2; shot <= 6; shot++)
			Program.Run ("click 400 1");
		Assert.Equal (new[] { "auVit", "auGun2", "auGun2", "auGun2", "auGun2", "auHetDan" }, Engine.played);
		Assert.Equal (5, Named ("bum").Count);
		Assert.Equal (0, Rounds);
		Program.Run ("reload");
		Assert.Equal ("auNapDan", Engine.played.Last ());
		Assert.Equal (5, Rounds);
		Program.Run ("click 400 1");
		Assert.Equal ("auGun2", Engine.played.Last ());
		Wait (30);
		// After the round ends, a click plays nothing and leaves the four rounds.
		Engine.played.Clear ();
		Program.Run ("click 400 1");
		Assert.Empty (Engine.played);
		Assert.Equal (4, Rounds);
	}

	[Fact]
	public void BestScoreIsStoredAndReadNextRound ()
	{
		// Sets the stored best to 0 so one point becomes the new best.
		PlayerPrefs.SetInt ("ScoreHight", 0);
		Load ("main");
		ShootBird ();
		Wait (30);
		Assert.Equal ("Score Hight\n1", Text ("txtPnlScoreHight"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ScoreHight"));
		Program.Run ("btnReset");
		Assert.Equal (1, Find ("canvas").GetComponent<CanvasControl> ().ScoreHight);
	}

	[Fact]
	public void TwentyPointsShowLevelNextWhichLoadsSecurity ()
	{
		Load ("main");
		// Score 19 plus one bird reaches 20.
		Find ("player").GetComponent<Player> ().Score = 19;
		ShootBird ();
		Wait (30);
		Assert.True (Find ("LevelNext").active);
		Program.Run ("btnLevetNext");
		Assert.Equal ("Security", Engine.scene);
	}

	[Fact]
	public void SurvivalCountsUpUntilABirdTouchesNam ()
	{
		Load ("Security");
		Wait (1.02f);
		Assert.Equal ("Time\n1", Text ("txtTime"));
		// Up to 600 seconds, one second per step.
		for (int i = 0; i < 600 && !GameOver; i++)
			Wait (1);
		Assert.True (GameOver);
		Assert.True (Find ("txtTimeLife").active);
		Assert.StartsWith ("Time Life\n", Text ("txtTimeLife"));
	}

	[Fact]
	public void BirdsSpawnFlyAwayFromTheirEdgeBobAndGoAfterTenSeconds ()
	{
		Load ("main");
		var seen = new Dictionary<GameObject, (Vector3 start, float time, float x)> ();
		var gone = new HashSet<GameObject> ();
		for (float end = Time.time + 12; Time.time < end; Engine.Frame ()) {
			foreach (var b in Named ("bird")) {
				var p = b.transform.position;
				if (seen.TryGetValue (b, out var s)) {
					// Each later position must have moved away from the bird's starting side, with
					// x changing opposite in sign to its first x, and be less than 4.5 below its
					// first height.
					Assert.True ((p.x - s.x) * s.start.x < 0 && p.y > s.start.y - 4.5f);
					seen[b] = (s.start, s.time, p.x);
				} else {
					Assert.InRange (p.y, -2.5f, 5.5f);
					seen[b] = (p, Time.time, p.x);
				}
			}
			foreach (var b in seen.Keys.Where (b => !Engine.objects.Contains (b) && gone.Add (b)))
				Assert.InRange (Time.time - seen[b].time, 9.99f, 10.03f);
		}
		Assert.True (seen.Count > 4 && gone.Count > 0);
	}

	[Fact]
	public void CloudsComeMoveLeftColourTheSkyAndGo ()
	{
		LoadWithoutBirds ("Security");
		var sky = Camera.main.backgroundColor;
		Wait (8.02f);
		var cloud = Find ("cloud");
		float x = cloud.transform.position.x;
		Assert.NotEqual (sky, Camera.main.backgroundColor);
		Wait (1);
		Assert.True (cloud.transform.position.x < x);
		Wait (30);
		Assert.DoesNotContain (cloud, Engine.objects);
	}

	[Fact]
	public void CrosshairFollowsTheMouseInsideTheScreen ()
	{
		Load ("main");
		Program.Run ("move 100 200");
		Assert.Equal ((100, 200), Pixel (Find ("crosshair")));
		Program.Run ("move 0 600");
		// The corner pixel 0, 600 is held 15 pixels inside the screen.
		Assert.Equal ((15, 585), Pixel (Find ("crosshair")));
	}

	[Fact]
	public void NamWalksTurnsAtTheEdgeAndJumpsBackToTheGround ()
	{
		LoadWithoutBirds ("Security");
		var nam = Find ("Nam").transform;
		Wait (1);
		float ground = nam.position.y;
		Wait (2.2f);
		Assert.True (nam.position.x < -6);
		Wait (1);
		Assert.True (nam.position.x > -4.5f);
		float top = ground;
		// Runs up to 250 frames, five seconds, until Nam has risen over 1 unit above the ground
		// and come back to exactly its ground height.
		for (int i = 0; i < 250 && !(top > ground + 1 && nam.position.y == ground); i++) {
			Engine.Frame ();
			top = Math.Max (top, nam.position.y);
		}
		Assert.Contains ("auJump", Engine.played);
		Assert.True (top > ground + 1);
		Assert.Equal (ground, nam.position.y, 3);
		while (nam.position.x < 6)
			Engine.Frame ();
		Wait (1);
		Assert.True (nam.position.x < 5);
	}

	[Fact]
	public void GunTurnsTowardsTheMouse ()
	{
		Load ("main");
		var gun = Find ("gun").transform;
		Program.Run ("move 100 300");
		float turn = gun.rotation.z;
		Program.Run ("move 700 300");
		// The sign of rotation.z flips as the mouse crosses from the left of the gun to its right.
		Assert.True (turn > 0 && gun.rotation.z < 0);
	}

	[Fact]
	public void MuzzleFlashShowsOnAShotForAQuarterSecond ()
	{
		Load ("main");
		Program.Run ("click 400 1");
		Assert.Equal (Find ("positionBum").transform.position, Find ("bum").transform.position);
		Wait (0.24f);
		Assert.NotNull (Find ("bum"));
		// Between 0.24 and 0.28 seconds after the shot the flash is gone.
		Wait (0.04f);
		Assert.Null (Find ("bum"));
	}
}
