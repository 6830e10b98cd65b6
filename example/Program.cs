// The start: the host's part for src/ on the Unity stand-in in stubs/. It builds each scene's objects
// (placeholder art is a size) and plays from typed commands, showing the screen as plain lines.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	// Each button: the object that must be shown for it to be pressed, and what it does.
	public static Dictionary<string, (GameObject holder, Action press)> buttons = new ();

	public static void Main ()
	{
		// Builders must exist first: the Frame that handles a pending scene calls builders[scene].
		Register ();
		// LoadScene only records the name; this Frame builds the scene at its end and sends Awake,
		// so Start runs next frame.
		SceneManager.LoadScene ("start");
		Engine.Frame ();
		Console.WriteLine (Show ());
		string line;
		// Ends at end of input or once a command sets Application.hasQuit.
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
			Run (line);
			Console.WriteLine (Show ());
		}
		Application.Quit ();
	}

	public static void Register ()
	{
		Engine.builders["start"] = () => Menu ("evenStart", "evenHowToPlay", "evenQuit");
		Engine.builders["HowToPlay"] = () => Menu ("evenBack");
		Engine.builders["main"] = () => Round (false);
		Engine.builders["Security"] = () => Round (true);
	}

	// wait S, move X Y, click X Y, reload, or a button's name; each runs at least one frame.
	public static void Run (string line)
	{
		// The appended empty word keeps w[0] valid, so a blank line prints the no-button message
		// and still runs one frame.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries).Append ("").ToArray ();
		int frames = 1;
		// Seconds become frames of Engine.step: wait 1.02 gives 51 frames, and wait 0 still gives
		// one.
		if (w[0] == "wait")
			frames = Math.Max (1, (int) Math.Round (float.Parse (w[1]) / Engine.step));
		else if (w[0] == "move" || w[0] == "click") {
			Input.mousePosition = new Vector3 (float.Parse (w[1]), float.Parse (w[2]));
			// Frame clears Input.buttonDown at its end, so a click or reload is down for one
			// frame; move releases button 0.
			Input.buttonDown[0] = w[0] == "click";
		} else if (w[0] == "reload")
			Input.buttonDown[1] = true;
		else if (Pressable ().Contains (w[0]))
			buttons[w[0]].press ();
		else
			Console.WriteLine ("No button " + w[0] + " is shown.");
		for (int i = 0; i < frames && !Application.hasQuit; i++)
			Engine.Frame ();
	}

	static IEnumerable<string> Pressable () => buttons.Keys.Where (b => buttons[b].holder.active);

	public static string Show ()
	{
		var cam = Camera.main;
		var lines = new List<string> { $"Scene {Engine.scene}, time {Time.time:0.00}" };
		// Only active, non-empty texts are listed, each flattened onto one line.
		lines.AddRange (Engine.Active<Text> ().Where (t => t.text != "").Select (t => t.text.Replace ('\n', ' ')));
		lines.Add ("Buttons: " + string.Join (" ", Pressable ()));
		foreach (var r in Engine.Active<Renderer> ()) {
			// With the camera at 0, 0 on the 800 by 600 screen, world (0, -4) shows at 400 60.
			var p = cam.WorldToScreenPoint (r.transform.position);
			lines.Add ($"{r.gameObject.name} at {p.x:0} {p.y:0}");
		}
		lines.Add ("Background " + cam.backgroundColor);
		lines.Add ("Sounds: " + string.Join (" ", Engine.played));
		// Cleared here, so each screen lists only the sounds since the last one.
		Engine.played.Clear ();
		return string.Join ("\n", lines);
	}

	// An object at x, y, with art of w by h when w is above 0.
	static GameObject Make (string name, float x, float y, float w = 0, float h = 0, params Component[] parts)
	{
		var o = new GameObject (name);
		o.transform.position = new Vector3 (x, y);
		if (w > 0)
			o.AddComponent (new Renderer { size = new Vector3 (w, h) });
		foreach (var c in parts)
			o.AddComponent (c);
		return o;
	}

	static GameObject Prefab (string name, float w, float h, params Component[] parts)
	{
		var o = Make (name, 0, 0, w, h, parts);
		// Out of Engine.objects, a prefab gets no messages and is not shown or hit, but
		// Instantiate copies it into the scene.
		Engine.objects.Remove (o);
		return o;
	}

	static GameObject Hidden (string name)
	{
		var o = Make (name, 0, 0);
		o.SetActive (false);
		return o;
	}

	static void Buttons (GameObject holder, object target, params string[] names)
	{
		foreach (var n in names)
			buttons[n] = (holder, () => target.GetType ().GetMethod (n).Invoke (target, null));
	}

	// Every scene's camera.
	static void NewScene ()
	{
		// Every builder starts here, so the previous scene's buttons are dropped.
		buttons.Clear ();
		var cam = Make ("camera", 0, 0, 0, 0, new Camera { backgroundColor = new Color (0.2f, 0.3f, 0.5f) });
		cam.tag = "MainCamera";
		// At z -10, rays cast from the screen start in front of colliders at z 0.
		cam.transform.position.z = -10;
	}

	static void Menu (params string[] names)
	{
		NewScene ();
		var menu = Make ("menu", 0, 0);
		Buttons (menu, menu.AddComponent (new btnStart ()), names);
	}

	static GameObject Text (string name) => Make (name, 0, 0, 0, 0, new Text ());

	static void Round (bool security)
	{
		NewScene ();
		// Bullet icons sit at x -6.2 to -4.6 in steps of 0.4; bum and no are prefabs for
		// Instantiate.
		var player = new Player {
			auGun = new AudioClip ("auGun"), auGun2 = new AudioClip ("auGun2"), auVit = new AudioClip ("auVit"),
			auHetDan = new AudioClip ("auHetDan"), auNapDan = new AudioClip ("auNapDan"),
			bullte = Enumerable.Range (0, 5).Select (i => Make ("bullet" + i, -6.2f + i * 0.4f, -4.6f, 0.3f, 0.6f)).ToArray (),
			bum = Prefab ("bum", 0.5f, 0.5f, new bumControl ()),
			no = Prefab ("no", 1, 1),
			positionBum = Make ("positionBum", 0, -3.4f).transform,
		};
		var can = new CanvasControl {
			txtTime = Text ("txtTime"), txtScore = Text ("txtScore"), txtPnlScore = Text ("txtPnlScore"),
			txtPnlScoreHight = Text ("txtPnlScoreHight"), txtTimeLife = Text ("txtTimeLife"),
			pnlGameOver = Hidden ("pnlGameOver"), player = player,
			Star = Make ("Star", 0, 0, 0, 0, new AudioSource { clip = new AudioClip ("music") }),
		};
		// Player and canvas point at each other, so this link comes after both exist.
		player.can = can;
		Make ("canvas", 0, 0, 0, 0, can);
		Make ("player", 0, -4, 0, 0, player, new AudioSource ());
		// The Security round names its reset btnReset_Security and gets no LevelNext.
		Buttons (can.pnlGameOver, can, security ? "btnReset_Security" : "btnReset", "btnBackMenu", "btnQuit");
		if (!security)
			Buttons (can.LevelNext = Hidden ("LevelNext"), can, "btnLevetNext");
		Make ("gun", 0, -4, 0.4f, 1.2f, new lookTager { rotationW = 1 });
		Make ("crosshair", 0, 0, 0.5f, 0.5f, new amsShootFolow ());
		// Both spawners share one bird prefab; the right one passes rotationBird 180.
		var bird = Prefab ("bird", 1, 1, new BirdControl { speed = 2, jumpUp = 40 }, new Rigidbody (), new Collider { isTrigger = true });
		bird.tag = "Enemy";
		Make ("birdsLeft", -7, 0, 0, 0, new InstanseControl { bird = new[] { bird } });
		Make ("birdsRight", 7, 0, 0, 0, new InstanseControl { bird = new[] { bird }, rotationBird = 180 });
		Make ("clouds", 8, 0, 0, 0, new InstanseCloud { cloud = Prefab ("cloud", 2, 1, new CloudControl { speed = 1 }) });
		if (security) {
			Make ("security", 0, 0).tag = "SceneSecurity";
			Make ("Nam", 0, -3.5f, 0.8f, 1, new Nam { speed = 2, JumpSpeed = 300, auJump = new AudioClip ("auJump") },
				new Rigidbody2D (), new Collider (), new AudioSource (), new P_Nam { can = can });
			// A solid collider with no body: Physics.Step rests Nam on its top, y -4.5.
			Make ("ground", 0, -4.75f, 13.4f, 0.5f, new Collider ());
		}
	}
}
