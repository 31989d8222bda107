/*
 * After a one-second delay, slides _moveObject to the mirror of its starting x at 3 units per
 * second, then deactivates this controller.
 */
using UnityEngine;

public class LevelController34 : TimedMonoBehaviour {
	
	public GameObject _moveObject;

	private Vector3 _targetPos;
	private float _moveDistance;
	private float _delay;
	private float _speed;

	private void Start() {
		_targetPos = new Vector3 (-_moveObject.transform.position.x, 
		                    		_moveObject.transform.position.y, 
		                    		_moveObject.transform.position.z); // 목표 위치
		_moveDistance = Vector3.Distance (_moveObject.transform.position, _targetPos);
		_delay = 1.0f;
		_speed = 3.0f;
	}

	protected override void TimedUpdate() {
		base.TimedUpdate ();
		if(_delay > 0) {
			_delay -= Time.deltaTime;
			return;
		}

		// The step reduces to _speed * Time.deltaTime. At 50 frames per second that is 3 * 0.02 =
		// 0.06 units per frame.
		_moveObject.transform.position = Vector3.MoveTowards(_moveObject.transform.position, 
		            _targetPos, 
		            _moveDistance / ( _moveDistance / _speed / Time.deltaTime));
		// MoveTowards lands exactly on the target when the remaining distance fits within one
		// step, so this exact equality test does succeed.
		if(_moveObject.transform.position.Equals(_targetPos)) {
			gameObject.SetActive(false);
		}
	}

	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
	}
}
