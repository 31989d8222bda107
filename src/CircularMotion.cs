/*
 * Moves the object each timed frame along an ellipse in the x–y plane around (_offsetWidth,
 * _offsetHeight), using _radiusWidth and _radiusHeight, and keeps its z.
 */
using UnityEngine;

public class CircularMotion : TimedMonoBehaviour {

	public float _speed;
	public float _radiusWidth;
	public float _radiusHeight;
	public float _offsetWidth;
	public float _offsetHeight;
	public bool _clockwise;

	private float _timer;

	// Use this for initialization
	void Start () {
		_timer = 0;
	}
	
	protected override void TimedUpdate() {
		base.TimedUpdate ();
		// _timer is the angle in radians and advances _speed radians per second. Negating it
		// reverses the direction of travel.
		_timer += Time.deltaTime * _speed;
		float x = (_clockwise ? Mathf.Cos (-_timer) : Mathf.Cos (_timer)) * _radiusWidth + _offsetWidth;
		float y = (_clockwise ? Mathf.Sin (-_timer) : Mathf.Sin (_timer)) * _radiusHeight + _offsetHeight;
		
		gameObject.transform.position = new Vector3 (x, y, gameObject.transform.position.z);
	}
	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
	}
}
