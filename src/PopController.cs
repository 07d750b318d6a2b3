/*
 * Destroys this pop effect's object once its particle system is no longer alive.
 */
using UnityEngine;

public class PopController : MonoBehaviour {
	private ParticleSystem ps;

	void Start () {
		ps = GetComponent<ParticleSystem> ();
	}

	void Update () {
		if (! ps.IsAlive ()) {
			Object.DestroyObject(gameObject);
		}
	}
}
