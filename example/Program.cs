// The start: builds and wires the 2D (or 3D) scene as the Unity editor would, then runs the commands it reads.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Set only on the 2D path of Build; the restart and timer commands of Run reach the round's
	/// timer through it.
	/// </summary>
	public static TimerController timer;

	/// <summary>
	/// Registers the object in Engine.objects so that frames run its scripts and Main prints it.
	/// Objects made with plain new, such as the two prefabs, are never stepped or listed.
	/// </summary>
	static GameObject New (string name) {
		GameObject o = new (name);
		Engine.objects.Add (o);
		return o;
	}

	public static void Build (bool is3d) {
		Engine.Load ();
		// The prefabs, Bubble and Pop, stay out of the scene.
		GameObject bubble = new ("Bubble"), pop = new ("Pop"), player = New ("Player"), creator = New ("BubbleCreator");
		// Instantiate copies the tag, so FindGameObjectsWithTag finds each spawned bubble but not
		// this unregistered prefab.
		bubble.tag = "Bubble";
		bubble.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		pop.AddComponent<ParticleSystem> ();
		pop.AddComponent<PopController> ();
		bubble.AddComponent<SpriteRenderer> ();
		player.transform.localScale = new Vector3 (0.25f, 0.25f, 1);
		Text countText = New ("Count").AddComponent<Text> ();
		// The 3D scene returns early and has no timer, restart or start button, or description, so
		// timer keeps whatever it held before.
		if (is3d) {
			bubble.AddComponent<Rigidbody> ();
			bubble.AddComponent<Collider> ();
			bubble.AddComponent<BubbleController> ();
			player.AddComponent<Collider> ();
			PlayerController controller = player.AddComponent<PlayerController> ();
			controller.pop = pop;
			controller.countText = countText;
			BubbleCreator bubbleCreator3d = creator.AddComponent<BubbleCreator> ();
			bubbleCreator3d.player = player.AddComponent<Rigidbody> ();
			bubbleCreator3d.bubble = bubble;
			return;
		}
		bubble.AddComponent<Rigidbody2D> ();
		bubble.AddComponent<Collider2D> ();
		bubble.AddComponent<BubbleController2d> ();
		player.transform.position = new Vector3 (0, 0, -1);
		player.AddComponent<SpriteRenderer> ();
		Rigidbody2D body = player.AddComponent<Rigidbody2D> ();
		// The stub damps velocity each frame by 1 - drag * deltaTime, here 1 - 2 * 0.02 = 0.96.
		body.drag = 2;
		player.AddComponent<Collider2D> ();
		PlayerController2d playerController = player.AddComponent<PlayerController2d> ();
		playerController.pop = pop;
		playerController.countText = countText;
		GameObject restartButton = New ("RestartButton"), timerText = New ("Timer");
		restartButton.AddComponent<RestartController> ();
		// Starts hidden; the player controller and the timer are both given a reference to it.
		restartButton.SetActive (false);
		timerText.AddComponent<RectTransform> ();
		playerController.restartButton = restartButton;
		playerController.timerText = timerText;
		BubbleCreator2d bubbleCreator = creator.AddComponent<BubbleCreator2d> ();
		bubbleCreator.player = body;
		bubbleCreator.bubble = bubble;
		timer = New ("TimerController").AddComponent<TimerController> ();
		timer.player = player;
		timer.TimerText = timerText.AddComponent<Text> ();
		timer.restartButton = restartButton;
		New ("StartButton").AddComponent<StartController> ();
		New ("Description").AddComponent<DescriptionController> ();
	}

	public static void Run (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Three or more words make one touch at pixel position (word 1, word 2), held for every
		// frame of this command. Fewer words clear the touches, so "300 540 1440" steers for 300
		// frames and a later "100" runs untouched.
		Input.touches = w.Length > 2 ? new[] { new Touch { position = new Vector2 (float.Parse (w[1]), float.Parse (w[2])) } } : new Touch[0];
		if (w[0] == "esc") {
			// Frame clears keyDown at its end, so Escape counts as pressed for exactly this one
			// frame.
			Input.keyDown = KeyCode.Escape;
			Engine.Frame ();
		} else if (w[0] == "restart") {
			timer.restart ();
		} else if (w[0] == "timer") {
			// The second word goes, as a string, to every script on the timer object that has a
			// setTimer method; no frame runs.
			timer.gameObject.SendMessage ("setTimer", w[1]);
		} else {
			// Otherwise the first word is a frame count; the loop stops early once a script quits.
			for (int n = int.Parse (w[0]); n > 0 && !Engine.quit; n--) Engine.Frame ();
		}
	}

	static void Main (string[] args) {
		Build (args.Length > 0 && args[0] == "3d");
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Run (line);
			// After each command, prints the time and the count of active bubbles, then each
			// registered non-bubble object with its state, position, x scale and any text or
			// color.
			Console.WriteLine ($"time {Time.time:0.00}, bubbles {GameObject.FindGameObjectsWithTag ("Bubble").Length}");
			foreach (GameObject o in Engine.objects) {
				if (!o.CompareTag ("Bubble")) Console.WriteLine ($"  {o.name}{(o.activeSelf ? "" : " (inactive)")} at {o.transform.position} scale {o.transform.localScale.x:0.00} {o.GetComponent<Text> ()?.text}{o.GetComponent<SpriteRenderer> ()?.color}");
			}
		}
	}
}
