/*
 * Waits until _target is no longer alive, then activates _drop and deactivates this controller's
 * own object.
 */
using UnityEngine;

public class LevelController32 : TimedMonoBehaviour {

	public Obstacle _target;
	public GameObject _drop;

	protected override void TimedUpdate() {
		base.TimedUpdate ();
		if(_target.IsAlive()) return;

		_drop.SetActive (true);
		gameObject.SetActive (false);
	}

	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
	}
	
}
