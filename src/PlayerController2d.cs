/*
 * Steers a 2D player toward the first touch point with a force that grows with the square of the
 * distance. It tints the player red when that force exceeds speedLimit, and once the tint is too
 * strong it deactivates the player, hides the timer and shows the restart button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController2d : MonoBehaviour {
	public Object pop;
	public Text countText;
	private int count;
	public GameObject restartButton;
	public GameObject timerText;
	public float speed = 10.0f;
	public float enlargeRate = 0.05f;
	public float maxSize = 2.5f;
	public float drag = 1.3f;
	private Quaternion popDirection = Quaternion.Euler (180, 0, 0);
	public int speedLimit = 20;

	void Start () {
		count = 0;

		SetCountText();
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.CompareTag("Bubble")) {
			Instantiate(pop, other.gameObject.GetComponent<Rigidbody2D>().position, popDirection);
			Destroy(other.gameObject);
			count = count + 1;
			SetCountText ();
			if (transform.localScale.x < maxSize) {
				transform.localScale += new Vector3(enlargeRate, enlargeRate, enlargeRate);
			}
		}
	}
	
	void FixedUpdate () {
		if (Input.touchCount > 0) {
			Vector2 touchPosition = Input.GetTouch(0).position;
			Vector2 newTargetPos = new Vector2((touchPosition.x-Screen.width/2)/Screen.height*10, 
			                             (touchPosition.y-Screen.height/2)/Screen.height*10);

			Vector2 newAcc = new Vector2(newTargetPos.x-transform.position.x, newTargetPos.y-transform.position.y);

			// Squares each component and keeps its sign, so a gap of -3 becomes -9.
			if (newAcc.x > 0) {
				newAcc.x = newAcc.x*newAcc.x;
			} else {
				newAcc.x = -newAcc.x*newAcc.x;
			}

			if (newAcc.y > 0) {
				newAcc.y = newAcc.y*newAcc.y;
			} else {
				newAcc.y = -newAcc.y*newAcc.y;
			}

			if (newAcc.magnitude > speedLimit) {
				// Green and blue drop by 0.05 per unit over the limit: with a limit of 20, a
				// magnitude of 32 gives 0.4, and anything above that ends the run.
				float newColor = 1-(newAcc.magnitude-speedLimit)*0.05f;
				if (newColor < 0.4f) {
					gameObject.SetActive(false);
					timerText.SetActive(false);
					restartButton.SetActive(true);
				}
				GetComponent<SpriteRenderer>().color = new Vector4(1, newColor, newColor, 1);
			} else {
				GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 1);
			}

			// drag multiplies the squared offset, so it sets how hard the player is pulled.
			transform.GetComponent<Rigidbody2D>().AddForce(newAcc * drag);
		}
	}

	void SetCountText () {
		countText.text = "Count: " + count.ToString();
	}
}
