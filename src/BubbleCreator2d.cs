/*
 * Spawns bubbles as children of this object at random points at least 3 units from the 2D player,
 * only while the player is active, fewer than max Bubble-tagged objects exist, and a random frame
 * wait has passed.
 */
using UnityEngine;

public class BubbleCreator2d : MonoBehaviour {
	public Rigidbody2D player;
	public Object bubble;
	private int i;
	private float randx;
	private float randy;
	public int max = 10;
	private int rand = (int)(Random.value*60)+30;

	void Start () {
	}

	void Update () {
		i++;

		if (player.gameObject.activeSelf && GameObject.FindGameObjectsWithTag ("Bubble").Length < max && i > rand) {
			createBubble();
			i = 0;
			rand = (int)(Random.value*60) + GameObject.FindGameObjectsWithTag ("Bubble").Length*2;
		}
	}

	void createBubble () {
		randx = Random.value*10-5;
		// The y range scales with aspect ratio: on a 1920x1080 screen it spans about -8.9 to 8.9.
		randy = (Random.value*10-5) * Screen.width/Screen.height;

		while (Vector2.Distance (new Vector2 (randx, randy),player.position) < 3) {
			randx = Random.value*10-5;
			randy = (Random.value*10-5) * Screen.width/Screen.height;
		}

		GameObject newBubble = Instantiate(bubble, new Vector3(randx, randy, -1), Quaternion.identity) as GameObject;
		newBubble.transform.parent = this.transform;
	}
}
