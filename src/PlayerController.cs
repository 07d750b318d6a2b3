/*
 * Moves the player straight to the first touch point each physics step, and on touching a
 * Bubble-tagged trigger spawns a pop there, destroys the bubble, updates the count text and grows
 * the player until maxSize.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {
	public Object pop;
	public Text countText;
	private int count;
	public float speed = 10.0f;
	public float enlargeRate = 0.05f;
	public float maxSize = 2.5f;
	private Quaternion popDirection = Quaternion.Euler (180, 0, 0);

	void Start () {
		count = 0;

		SetCountText();
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.CompareTag("Bubble")) {
			print ("trigger bubble");
			Instantiate(pop, other.gameObject.GetComponent<Rigidbody>().position, popDirection);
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
			// Maps touch pixels to world units so that screen height spans 10 units centered on
			// screen: a touch at the top center gives y = 5.
			Vector3 newPos = new Vector3((touchPosition.x-Screen.width/2)/Screen.height*10, 
			                             (touchPosition.y-Screen.height/2)/Screen.height*10, 
			                             -1.5f);
			transform.position = newPos;
		}
	}

	void SetCountText () {
		countText.text = "Count: " + count.ToString();
	}
}
