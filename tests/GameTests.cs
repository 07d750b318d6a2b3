/*
 * xUnit tests that rebuild the scene with Program.Build through Play and drive it with the same
 * commands Program.Run takes from the console. These commands are a frame count, optionally
 * followed by a touch position in screen pixels, or esc, restart and timer. The tests then read
 * objects back from Engine.objects by name or by the Bubble tag. Engine.Load clears the objects,
 * time and quit flag at each Play. Screen.width is static, so the test that changes it sets it
 * back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	static void Run (string command) => Program.Run (command);
	/// <summary>
	/// First throws when no object has the name, which fails the test.
	/// </summary>
	static GameObject Find (string name) => Engine.objects.First (o => o.name == name);
	static GameObject[] Bubbles => GameObject.FindGameObjectsWithTag ("Bubble");
	static bool[] Active (params string[] names) => names.Select (n => Find (n).activeSelf).ToArray ();
	static string TextOf (string name) => Find (name).GetComponent<Text> ().text;
	static float Scale (string name) => Find (name).transform.localScale.x;

	static GameObject Play (bool is3d, string command = "100") {
		Program.Build (is3d);
		Run (command);
		return Find ("Player");
	}

	static void PopOne () {
		// Puts the first listed active bubble on the player, so that the next frame's trigger
		// check pops it.
		Bubbles[0].transform.position = Find ("Player").transform.position;
		Run ("1");
	}

	[Theory, InlineData (false), InlineData (true)]
	public void BubblesAppearAwayFromThePlayer (bool is3d) {
		GameObject player = Play (is3d, "0");
		HashSet<GameObject> made = new ();
		for (int f = 0; f < 1000; f++) {
			Run ("1");
			// Filtering by made.Add checks each bubble once, on the frame it first appears, for a
			// distance of at least 3 from the player.
			foreach (GameObject b in Bubbles.Where (made.Add)) Assert.True (Vector2.Distance (b.transform.position, player.transform.position) >= 3);
			// In 3D at least five bubbles must exist after the first frame. After that, and in 2D
			// throughout, the count only has to stay at most ten.
			Assert.InRange (Bubbles.Length, f > 0 || !is3d ? 0 : 5, 10);
		}
		Assert.True (made.Count >= 10);
		if (is3d) Assert.Equal (1, Physics.gravity.z);
	}

	[Theory, InlineData (false), InlineData (true)]
	public void BubbleGrowsDriftsAndGoesOffScreen (bool is3d) {
		// The player is made inactive so that it cannot pop the bubble under test.
		Play (is3d).SetActive (false);
		Transform b = Bubbles[0].transform;
		Assert.Equal (is3d ? null : Find ("BubbleCreator").transform, b.parent);
		b.position = new Vector3 (1, 2, -1);
		b.localScale = new Vector3 (0.59f, 0.59f, 0.59f);
		Run ("150");
		// A scale of 0.59 may reach only 0.6 over 150 frames, a cap the growth must stop at.
		Assert.Equal (0.6f, b.localScale.x, 2);
		Assert.NotEqual (1, b.position.x);
		// A y of 9 lies outside the stub's visible box of half-height 5, so one frame takes the
		// bubble out of the active bubble list.
		b.position = new Vector3 (0, 9, -1);
		Run ("1");
		Assert.DoesNotContain (b.gameObject, Bubbles);
	}

	[Fact]
	public void TouchSteersThePlayerAndTooFastReddensThenKillsAndStopsTheBubbles () {
		// On the 1080 by 1920 screen, (540, 1440) is centred horizontally and above the middle;
		// 300 frames of it bring the player to a y of 2.3 to 2.6.
		GameObject player = Play (false, "300 540 1440");
		Assert.InRange (player.transform.position.y, 2.3f, 2.6f);
		Run ("1 540 480");
		Assert.InRange (player.GetComponent<SpriteRenderer> ().color.y, 0.4f, 0.9f);
		Run ("1 540 1440");
		Assert.Equal (1, player.GetComponent<SpriteRenderer> ().color.y);
		Run ("1 540 274");
		Assert.Equal (new[] { false, false, true }, Active ("Player", "Timer", "RestartButton"));
		HashSet<GameObject> before = Bubbles.ToHashSet ();
		Run ("300");
		// Assert.Subset checks that every bubble now was already there, so no bubble spawns in the
		// 300 frames after the round ends.
		Assert.Subset (before, Bubbles.ToHashSet ());
	}

	[Theory, InlineData (false), InlineData (true)]
	public void PoppingCountsGrowsThePlayerUpToMaxSizeAndLeavesAPopThatClears (bool is3d) {
		GameObject player = Play (is3d), b = Bubbles[0];
		PopOne ();
		Assert.DoesNotContain (b, Bubbles);
		GameObject pop = Find ("Pop(Clone)");
		Assert.True (Vector2.Distance (pop.transform.position, player.transform.position) < 0.1f);
		Assert.Equal ("Count: 1", TextOf ("Count"));
		Assert.Equal (0.3f, Scale ("Player"), 3);
		player.transform.localScale = new Vector3 (2.5f, 2.5f, 2.5f);
		Run ("100");
		PopOne ();
		Assert.Equal (2.5f, Scale ("Player"));
		// About 101 frames after the pop, the Pop clone is gone.
		Assert.DoesNotContain (pop, Engine.objects);
	}

	[Fact]
	public void TimerFitsTheScreenCountsDownAndEndsTheRound () {
		Play (false, "1");
		Text timer = Find ("Timer").GetComponent<Text> ();
		Assert.Equal ((540, new Vector2 (1080, 1920), -240f, "30"), (timer.fontSize, timer.GetComponent<RectTransform> ().sizeDelta, timer.transform.localPosition.y, timer.text));
		// 1501 frames of 0.02 s pass 30 s without ending the round; 100 more frames end it.
		Run ("1500");
		Assert.False (Engine.quit);
		Run ("100");
		Assert.True (Engine.quit);
		Assert.Equal (new[] { false, false }, Active ("Player", "Timer"));
	}

	[Fact]
	public void TimerStandsStillWhileHiddenAndEscapeQuits () {
		Play (false, "90");
		Find ("Timer").SetActive (false);
		Run ("2000");
		// After 90 frames the timer shows 29, and it stays there through 2000 frames while hidden.
		Assert.Equal ("29", TextOf ("Timer"));
		Assert.False (Engine.quit);
		Run ("esc");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void SetTimerSetsTheRoundsLength () {
		Play (false, "1");
		Run ("timer 5");
		Run ("1");
		Assert.Equal ("5", TextOf ("Timer"));
		Run ("310");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void RestartStartsANewRound () {
		GameObject player = Play (false, "300 540 1440");
		Run ("1 540 0");
		player.transform.localScale = new Vector3 (1, 1, 1);
		Run ("restart");
		Assert.Equal ((new Vector3 (0, 0, -1), new Vector4 (1, 1, 1, 1), 0.25f), (player.transform.position, player.GetComponent<SpriteRenderer> ().color, Scale ("Player")));
		Assert.Equal (new[] { true, true, false }, Active ("Player", "Timer", "RestartButton"));
		Run ("1");
		Assert.Equal ("30", TextOf ("Timer"));
	}

	[Fact]
	public void ButtonsAndDescriptionFitTheScreen () {
		Screen.width = 600;
		Play (false, "0");
		Find ("RestartButton").SetActive (true);
		Run ("1");
		Screen.width = 1080;
		// With the screen 600 wide, both buttons scale to 2.4 and the description to 600/700.
		Assert.Equal (new[] { 2.4f, 2.4f, 600/700f }, new[] { Scale ("StartButton"), Scale ("RestartButton"), Scale ("Description") });
	}

	[Fact]
	public void Player3dJumpsToTheTouch () {
		Assert.Equal (new Vector3 (-1.40625f, 2.5f, -1.5f), Play (true, "1 270 1440").transform.position);
	}
}
