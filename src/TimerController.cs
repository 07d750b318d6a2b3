/*
 * Counts down a round while the timer text is active, shows the whole seconds left, and quits the
 * application when time runs out or Escape is pressed. restart resets the player, the timer and
 * the restart button for a new round.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerController : MonoBehaviour {
	public GameObject player;
	private float duration = 30;
	private float timeLeft;
	public Text TimerText;
	public GameObject restartButton;

	void Start () {
		// Adding 1 makes the floored display start at the full duration of 30 and show 0 during
		// the last second.
		timeLeft = duration+1;

		TimerText.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (Screen.width, Screen.height);
		
		TimerText.fontSize = Screen.width / 2;

		TimerText.transform.localPosition = new Vector3(0, -Screen.height/8, 0);
	}
	
	void Update () {
		if (TimerText.IsActive ()) {
			timeLeft -= Time.deltaTime;
		}
		
		if (timeLeft < 0) {
			player.SetActive(false);
			TimerText.gameObject.SetActive(false);
			Application.Quit();
		} else {
			TimerText.text = Mathf.Floor (timeLeft).ToString();
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	void setTimer (string s) {
		duration = float.Parse (s);
		
		timeLeft = duration+1;
	}

	public void restart () {
		timeLeft = duration+1;
		player.transform.localPosition = new Vector3 (0, 0, -1);
		player.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 1);
		player.transform.localScale = new Vector3(0.25f, 0.25f, 1);
		player.SetActive(true);
		TimerText.gameObject.SetActive(true);
		restartButton.SetActive(false);
	}
}
