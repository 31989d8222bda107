/*
 * After a one-second delay, the two objects swap heights: each moves toward the other's starting
 * y, keeping its own x and z. Then both return to their origins, and the cycle repeats at 3 units
 * per second.
 */
using UnityEngine;

public class LevelController35 : TimedMonoBehaviour {
	
	public GameObject _moveObject1;
	public GameObject _moveObject2;

	private Vector3 _originPos1;
	private Vector3 _originPos2;
	private Vector3 _targetPos1;
	private Vector3 _targetPos2;
	private bool _forward;
	private float _moveDistance;
	private float _delay;
	private float _speed;
	
	private void Start() {
		_originPos1 = _moveObject1.transform.position;
		_originPos2 = _moveObject2.transform.position;
		// Each target takes the other object's starting y, so the two objects cross paths
		// vertically.
		_targetPos1 = new Vector3 (_moveObject1.transform.position.x, 
		                      		_moveObject2.transform.position.y, 
		                      		_moveObject1.transform.position.z);
		_targetPos2 = new Vector3 (_moveObject2.transform.position.x, 
		                      		_moveObject1.transform.position.y, 
		                      		_moveObject2.transform.position.z);
		_forward = true;
		// Both objects cover the same vertical gap, so one step size serves both. Example: heights
		// 1 and 4 give a distance of 3, so each leg takes one second at speed 3.
		_moveDistance = Vector3.Distance (_moveObject1.transform.position, _targetPos1);
		_delay = 1.0f;
		_speed = 3.0f;
	}
	
	protected override void TimedUpdate() {
		base.TimedUpdate ();
		// The delay is never reset, so the pause happens only once, before the first leg.
		if(_delay > 0) {
			_delay -= Time.deltaTime;
			return;
		}
		
		// Only object 1's arrival flips the direction. Object 2 covers an equal distance with
		// equal steps, so it arrives on the same frame.
		if(_forward) {
			_moveObject1.transform.position = Vector3.MoveTowards(_moveObject1.transform.position, 
                   													_targetPos1, 
                   													_moveDistance / ( _moveDistance / _speed / Time.deltaTime));
			_moveObject2.transform.position = Vector3.MoveTowards(_moveObject2.transform.position, 
			                                                _targetPos2, 
			                                                _moveDistance / ( _moveDistance / _speed / Time.deltaTime));
			if(_moveObject1.transform.position.Equals(_targetPos1)) {
				_forward = false;
			}
		} else {
			_moveObject1.transform.position = Vector3.MoveTowards(_moveObject1.transform.position, 
                   													_originPos1, 
                   													_moveDistance / ( _moveDistance / _speed / Time.deltaTime));
			_moveObject2.transform.position = Vector3.MoveTowards(_moveObject2.transform.position, 
			                                                    _originPos2, 
			                                                    _moveDistance / ( _moveDistance / _speed / Time.deltaTime));
			// MoveTowards ends exactly on the origin, so the exact comparison does trigger the
			// next forward leg.
			if(_moveObject1.transform.position.Equals(_originPos1)) {
				_forward = true;
			}
		}
	}
	
	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
	}
}
