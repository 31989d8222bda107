using UnityEngine;

public class Obstacle : TimedMonoBehaviour {

	private Vector3 _remainingVelocity;            // 멈추기전에 속도백업
	private Vector3 _remainingAngularVelocity;     // 멈추기전에 회전속도 백업

	public int _point;
	public bool _pushingMode;
	public float _pushingForceX;

	protected bool _alive;
	
	private Vector3 _startPos;
	
	// Use this for initialization
	protected virtual void Start () {
		_alive = true;
		_startPos = transform.position;
	}
	
	public bool IsAlive() {
		return _alive;
	}
	/// <summary>
	/// Dying in pushing mode frees the rigidbody, and every death adds this obstacle's points to
	/// the score.
	/// </summary>
	protected void SetAlive(bool pAlive, bool pDisable) {
		if(!pAlive && _pushingMode)
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		
		_alive = pAlive;
		if(pDisable) gameObject.SetActive(false);

		if(!pAlive) 
			StageManager.Instance.AddObjectScore(_point);
	}

	protected bool IsMoving() {
		if (GetComponent<Rigidbody>()) {
			if(Mathf.Abs(GetComponent<Rigidbody>().angularVelocity.x) > 0.02f) return true;
			if(Mathf.Abs(GetComponent<Rigidbody>().angularVelocity.y) > 0.02f) return true ;
			if(Mathf.Abs(GetComponent<Rigidbody>().angularVelocity.z) > 0.02f) return true;
			return false;
		}
		return false;
	}

	protected virtual void OnCollisionEnter(Collision collision) {	

		if (!_alive) return;
		
		string tag = collision.gameObject.tag;
		// Any hit other than ground unlocks all rigidbody constraints so the obstacle can topple.
		if(!tag.Equals(ConstantRes.TAG_GROUND)) {
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}
	
	protected virtual void OnTriggerExit(Collider other) {
		string tag = other.gameObject.tag;
		// The parent is cleared when the obstacle leaves the ground trigger, because other terrain
		// could otherwise stay its parent.
		if(tag.Equals (ConstantRes.TAG_GROUND)) {
			// 타 지형지물이 이 물체의 부모로 될수 있는 문제 exit
			gameObject.transform.parent = null;
		}
	}
	
	// Update is called once per frame
	protected override void TimedUpdate () {
		if (!_alive) return;

		// An obstacle that drops below y = 1 counts as knocked down; this check happens only once,
		// because dead obstacles return early.
		if (transform.position.y < ConstantRes.GAME_DEAD_Y) {
			SetAlive (false, false);
		}
		
	}

	protected override void TimedFixedUpdate() {
		if (!_alive) { return; }

		if (_pushingMode) {
			// The force keeps pushing along x while the obstacle is alive; the y term feeds the
			// current vertical velocity back in as acceleration.
			GetComponent<Rigidbody>().AddForce(new Vector3(_pushingForceX, GetComponent<Rigidbody>().velocity.y, 0), ForceMode.Acceleration);
		}
	}
	
	protected override void TimedPause() {
		base.TimedPause ();
		
		
		// The velocities are saved only when the obstacle is awake; one that is already asleep
		// resumes with none, since TimedResume clears them once restored.
		if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().IsSleeping()) {
			_remainingVelocity = GetComponent<Rigidbody> ().velocity;
			_remainingAngularVelocity = GetComponent<Rigidbody> ().angularVelocity;
			GetComponent<Rigidbody>().Sleep();  // 리지드바디멈추기
		}
	}
	
	protected override void TimedResume() {
		base.TimedResume ();
		
		if (GetComponent<Rigidbody>() && GetComponent<Rigidbody>().IsSleeping()) {
			GetComponent<Rigidbody>().WakeUp(); // 리지드바디 다시살리기
			GetComponent<Rigidbody>().velocity = _remainingVelocity;             // 멈췄을때의 속도로 되살림
			GetComponent<Rigidbody>().angularVelocity = _remainingAngularVelocity;      // 멈췄을때의 회전속도로 되살림
			_remainingVelocity = Vector3.zero;
			_remainingAngularVelocity = Vector3.zero;
		}	
	}
}
