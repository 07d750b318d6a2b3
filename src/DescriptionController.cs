/*
 * Scales this object with screen width, reaching 1.0 at 700 pixels wide.
 */
using UnityEngine;

public class DescriptionController : MonoBehaviour {

	void Start () {
		transform.localScale = new Vector3 (Screen.width/700f, Screen.width/700f, 1);
	}
}
