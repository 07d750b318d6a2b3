/*
 * Spawns bubble prefabs at random points at least 3 units from the player: five at Start, then
 * more over frames while fewer than max objects tagged Bubble exist.
 */
using UnityEngine;

public class BubbleCreator : MonoBehaviour {
	public Rigidbody player;
	public Object bubble;
	private int i;
	private float randx;
	private float randy;
	public int max = 10;
	private int rand = (int)(Random.value*60)+30;

	void createBubble () {
		randx = Random.value*10-5;
		randy = (Random.value*10-5) * Screen.width/Screen.height;

		while (Vector3.Distance (new Vector3 (randx,randy),player.position) < 3) {
			randx = Random.value*10-5;
			randy = (Random.value*10-5) * Screen.width/Screen.height;
		}

		Instantiate(bubble, new Vector3(randx, randy, -1), Quaternion.identity);
	}

	void Start () {
		// Sets global 3D gravity to point along +z for every rigidbody in the scene.
		Physics.gravity = new Vector3(0,0,1);
		for (int i = 0; i < 5; i++) {
			createBubble();
		}
	}

	void Update () {
		i++;

		if (GameObject.FindGameObjectsWithTag ("Bubble").Length < max && i > rand) {
			createBubble();
			i = 0;
			// The wait grows with the number of bubbles: with 8 bubbles the next gap is 16 to 76
			// frames.
			rand = (int)(Random.value*60) + GameObject.FindGameObjectsWithTag ("Bubble").Length*2;
		}
	}
}
