/*
 * After a one-second delay, moves _moveObject back and forth between its starting position and the
 * point with its x mirrored across zero, at 3 units per second.
 */
using UnityEngine;

public class LevelController36 : TimedMonoBehaviour {
	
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
		// The distance is twice the starting |x|. Example: x = 1.5 gives 3, so each leg takes one
		// second.
		_moveDistance = Vector3.Distance (_moveObject.transform.position, _targetPos);
		_delay = 1.0f;
		_speed = 3.0f;
	}
	
	protected override void TimedUpdate() {
		base.TimedUpdate ();
		// _delay is never reset, so only the first leg is delayed. Later reversals happen
		// immediately.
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
