/*
 * Waits until _target is no longer alive, then activates every object in _drop and deactivates
 * this controller's own object.
 */
using UnityEngine;

public class LevelController33 : TimedMonoBehaviour {
	
	public Obstacle _target;
	public GameObject[] _drop;
	
	protected override void TimedUpdate() {
		base.TimedUpdate ();
		if(_target.IsAlive()) return;
		
		for(int i = 0; i < _drop.Length; i++) {
			_drop[i].SetActive (true);	
		}
		gameObject.SetActive (false);
	}
	
	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
	}
}
