/*
 * Holds _moveObject still while _target is alive. After that it waits one second, then moves it
 * back and forth between its start and the x-mirrored point at 3 units per second.
 */
using UnityEngine;

public class LevelController39 : TimedMonoBehaviour {
	
	public Obstacle _target;
	public GameObject _moveObject;
	
	private Vector3 _targetPos;
	private Vector3 _originPos;
	private bool _forward;
	private float _moveDistance;
	private float _delay;
	private float _speed;
	
	private void Start() {
		_targetPos = new Vector3 (-_moveObject.transform.position.x, 
		                          _moveObject.transform.position.y, 
		                          _moveObject.transform.position.z); // 목표 위치
		_originPos = _moveObject.transform.position;
		_forward = true;
		// The leg length is twice the starting |x|. Example: x = 2 gives 4, about 1.33 seconds per
		// leg at speed 3.
		_moveDistance = Vector3.Distance (_moveObject.transform.position, _targetPos);
		_delay = 1.0f;
		_speed = 3.0f;
	}
	
	protected override void TimedUpdate() {
		base.TimedUpdate ();
		// This check comes before the countdown, so the one-second delay starts only after _target
		// is no longer alive.
		if(_target.IsAlive()) return;
		
		if(_delay > 0) {
			_delay -= Time.deltaTime;
			return;
		}
		
		if(_forward) {
			_moveObject.transform.position = Vector3.MoveTowards(_moveObject.transform.position, 
			                                                     _targetPos, 
			                                                     _moveDistance / ( _moveDistance / _speed / Time.deltaTime));
			if(_moveObject.transform.position.Equals(_targetPos)) {
				_forward = false;
			}
		} else {
			_moveObject.transform.position = Vector3.MoveTowards(_moveObject.transform.position, 
			                                                     _originPos, 
			                                                     _moveDistance / ( _moveDistance / _speed / Time.deltaTime));
			if(_moveObject.transform.position.Equals(_originPos)) {
				_forward = true;
			}
		}
	}
	
	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
	}
}
