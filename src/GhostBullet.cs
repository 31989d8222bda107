/*
 * Hides itself and disables its collider when it enters any trigger.
 */
using UnityEngine;

public class GhostBullet : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		GetComponent<Collider>().enabled = false;
		gameObject.SetActive (false);
	}
}
