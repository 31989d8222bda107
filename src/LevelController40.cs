/*
 * Once _target is no longer alive, waits one second, then slides _moveObject to x = -0.4 at 3
 * units per second, keeping its y and z, and deactivates this controller.
 */
using UnityEngine;

public class LevelController40 : TimedMonoBehaviour {
	
	public Obstacle _target;
	public GameObject _moveObject;

	private Vector3 _targetPos;
	private Vector3 _originPos;
	private bool _forward;
	private float _moveDistance;
	private float _delay;
	private float _speed;
	
	private void Start() {
		_targetPos = new Vector3 (-0.4f, 
		                          _moveObject.transform.position.y, 
		                          _moveObject.transform.position.z); // 목표 위치
		_originPos = _moveObject.transform.position;
		_forward = true;
		_moveDistance = Vector3.Distance (_moveObject.transform.position, _targetPos);
		_delay = 1.0f;
		_speed = 3.0f;
	}
	
	protected override void TimedUpdate() {
		base.TimedUpdate ();
		// Because this check comes first, the delay counts down only after _target has stopped
		// being alive.
		if(_target.IsAlive()) return;
		
		if(_delay > 0) {
			_delay -= Time.deltaTime;
			return;
		}
		
		_moveObject.transform.position = Vector3.MoveTowards(_moveObject.transform.position, 
		                                                     _targetPos, 
		                                                     _moveDistance / ( _moveDistance / _speed / Time.deltaTime));
		if(_moveObject.transform.position.Equals(_targetPos)) {
			gameObject.SetActive(false);
		}
	}
	
	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
	}
}
