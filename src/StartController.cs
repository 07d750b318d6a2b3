/*
 * Scales this object with screen width, reaching 1.0 at 250 pixels wide.
 */
using UnityEngine;

public class StartController : MonoBehaviour {

	void Start () {
		transform.localScale = new Vector3 (Screen.width/250f, Screen.width/250f, 1);
	}
}
