/*
 * Moves the object back and forth between two points at _speed units per second, turning around
 * when it lands on an endpoint.
 */
using UnityEngine;

public class P2PMotion : TimedMonoBehaviour {

	public float _speed;
	public GameObject _point1;
	public GameObject _point2;

	private bool _forward;
	
	private float _moveDistance;
	
	// Use this for initialization
	void Start() {
		
		_forward = true;
		_moveDistance = Vector3.Distance (_point1.transform.position, _point2.transform.position);
	}
	
	
	protected override void TimedUpdate(){
		base.TimedUpdate();
		
		if (_forward) {
			// The step reduces to _speed · deltaTime; with distance 10, speed 5 and dt 0.02 it is
			// 10 / 100 = 0.1. MoveTowards returns the exact target when it is within one step, so
			// the equality test is met on arrival.
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, _point2.transform.position, _moveDistance / (_moveDistance / _speed / Time.deltaTime));
			if (gameObject.transform.position.Equals(_point2.transform.position)){
				_forward = false;
			}
		}
		else {
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, _point1.transform.position, _moveDistance / (_moveDistance / _speed / Time.deltaTime));
			if (gameObject.transform.position.Equals(_point1.transform.position)){
				_forward = true;
			}
		}
	}
	
	protected override void TimedFixedUpdate()
	{
		base.TimedFixedUpdate ();
	}
	
}
