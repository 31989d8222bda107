/*
 * Base for targets: it tracks whether the target is alive and, while the game is in GAMING,
 * deactivates it once it falls below y -10, or lies still off the main camera with a non-kinematic
 * body. Pausing stores the body's velocities and puts it to sleep; resuming wakes it and restores
 * them.
 */
using UnityEngine;

public class Target : TimedMonoBehaviour {
	
	[Range (0, 4)]
	protected int _type;
	
	public bool _alive;

    Vector3 _remainingVelocity;
    Vector3 _remainingAngularVelocity;

    protected Renderer _renderer;

	// Use this for initialization
	private void Start () {
		_alive = true;
		_type = ConstantRes.TARGET_NORMAL;

		_renderer = GetComponentInChildren<MeshRenderer>();
	}
	
	// return _type property
	public int GetTargetType(){
		return _type;
	}
	
	public bool IsAlive()
	{
		return _alive;
	}
	
	public bool IsMoving()
	{
		if (rigidbody)
		{
			// Only spin is tested: a body sliding without rotating, every axis at 0.02 or less,
			// counts as not moving.
			if (Mathf.Abs(rigidbody.angularVelocity.x) <= 0.02f && Mathf.Abs(rigidbody.angularVelocity.y) <= 0.02f && Mathf.Abs(rigidbody.angularVelocity.z) <= 0.02f)
				return false;
			else
				return true;
		}
		else
			return false;
	}
	
	public void SetAlive(bool pBool, bool pKillObject)
	{
		_alive = pBool;
		
		if (pKillObject)
		{
			gameObject.SetActive(false);
		}
	}
	
	protected virtual void OnTriggerExit(Collider other)
	{
		string tag = other.gameObject.tag;
		
		if(tag == ConstantRes.TAG_GROUND){
			// Leaving the ground trigger detaches the target from its parent.
			gameObject.transform.parent = null;
		}
	}
	
	protected virtual void OnCollisionEnter(Collision collision)
	{
		// The return ends only this method; overrides that call it still run their own code.
		if (!_alive)
			return;
	}

	private void CheckAlive()
	{
		if (!IsAlive())
			return;
		
		if (transform.position.y <= -10.0f || (!IsMoving() && !_renderer.IsVisibleFrom(Camera.main) && !rigidbody.isKinematic))
		{
			Debug.Log("Target: Really dead, kill object");
			SetAlive(false, true);
		}
	}

	protected override void TimedUpdate ()
	{
		if (Core.Instance.GetState() != GameState.GAMING) {
			return;
		}

		CheckAlive();
	}

	protected override void TimedPause()
	{
		base.TimedPause ();

		// Only a body awake at pause has its velocities saved; one already asleep keeps zero.
		if (rigidbody && !rigidbody.IsSleeping()){
			_remainingVelocity = rigidbody.velocity;
			_remainingAngularVelocity = rigidbody.angularVelocity;
			rigidbody.Sleep ();
		}
	}

	protected override void TimedResume()
	{
		base.TimedResume ();

		// The restored values come from this pause, and are cleared so that a body already asleep at
		// the next pause resumes with none.
		if (rigidbody && rigidbody.IsSleeping()){
			rigidbody.WakeUp();
			rigidbody.velocity = _remainingVelocity;
			rigidbody.angularVelocity = _remainingAngularVelocity;
			_remainingVelocity = Vector3.zero;
			_remainingAngularVelocity = Vector3.zero;
		}
	}
}
