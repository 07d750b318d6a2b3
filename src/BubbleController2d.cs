/*
 * Grows and drifts a bubble like the 3D version, but pushes a Rigidbody2D and biases each later
 * push toward the world origin.
 */
using UnityEngine;

public class BubbleController2d : MonoBehaviour {
	private int i;
	private float randx;
	private float randy;
	public float size = 0.6f;
	public float enlargeRate = 0.001f;
	public int speed = 15;
	public float centralGravity = 0.75f;
	private int rand = (int)(Random.value*60)+30;

	void Start () {
		randx = (Random.value-0.5f) * speed;
		randy = (Random.value-0.5f) * speed;
	}

	void FixedUpdate () {
		if (transform.localScale.x < size) {
			transform.localScale += new Vector3(enlargeRate, enlargeRate, enlargeRate);
		}

		i++;
		if (i > rand) {
			GetComponent<Rigidbody2D>().AddForce(new Vector2(randx, randy));
			i = 0;
			rand = (int)(Random.value*60)+60;
			// Subtracting position times centralGravity pulls the bubble back: at x = 4 with 0.75
			// the bias is -3, added to a random -7.5 to 7.5. The first push, set in Start, has no
			// bias.
			randx = (Random.value-0.5f) * speed - transform.position.x*centralGravity;
			randy = (Random.value-0.5f) * speed - transform.position.y*centralGravity;
		}
	}

	void OnBecameInvisible () {
		Object.DestroyObject (gameObject);
	}
}
