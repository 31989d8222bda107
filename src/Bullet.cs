/*
 * Runs a physics projectile that the player aims by dragging. Pressing, or dragging in the lower
 * screen area, moves an invisible ghost object that the bullet follows through a temporary
 * SpringJoint. A drag in the upper area that hits the shoot layer launches the bullet toward the
 * hit point. While it flies, more drags call Fire again to steer, and the Launch coroutine re-aims
 * its velocity each frame until the bullet dies or steering is locked. Pause puts the Rigidbody to
 * sleep, and resume restores the velocities saved on the last fixed step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Rigidbody))]
public class Bullet : TimedMonoBehaviour, IPointerDownHandler, IPointerUpHandler , IDragHandler {
	
	/// <summary>
	/// Fire clamps _speed to this range, and OnDrag uses MAX_SPEED as the gesture threshold that
	/// turns on the 1.5 boost.
	/// </summary>
	private const float MIN_SPEED = 10f;
	private const float MAX_SPEED = 30f;
	
	private const float MIN_ANGLE = 10f;
	/// <summary>
	/// CheckAlive compares transform.position.z against MAX_ANGLE.
	/// </summary>
	private const float MAX_ANGLE = 20f;

	[Range(0,4)]
	protected int _type;
	public bool _alive;
	public TextMesh _scoreText;
	
	/// <summary>
	/// In this class only Fire changes it: each call adds the gesture speed and clamps the sum.
	/// Values carry over from one Fire call to the next within a shot.
	/// </summary>
	protected float _speed = MIN_SPEED;
	
	private int _bulletNum;
	
	private SpringJoint _springJoint; // 움직이는 고무줄 관절
	
	private bool _canShoot; // 한 라운드당 한개 발사...
	/// <summary>
	/// Set true on the first Fire and never cleared here, so afterwards drags steer the bullet
	/// instead of launching it.
	/// </summary>
	protected bool _shooting;
	/// <summary>
	/// Cleared once the bullet is within half its original distance to the target, or when a pause
	/// happens mid-shot. Clearing it ends the Launch loop and makes later Fire calls return early.
	/// </summary>
	protected bool _canAlterShoot;
	
	/// <summary>
	/// Captured only on the first Fire, so the halfway test always measures from the launch point.
	/// </summary>
	private Vector3 _originPos;
	private Vector3 _angularVel;
	
	/*******************************************************************/
	// 2015.10.16
	private Vector3 _targetPos; // 목표 위치
	/// <summary>
	/// Stored on every Fire. Launch reads _targetPos again each frame, so steering retargets a
	/// flight that is already running.
	/// </summary>
	private float _distanceToTarget; // 목표 위치와 현재 거리
	/*******************************************************************/

	private Vector3 _remainingVelocity;            // 멈추기전에 속도백업
	/// <summary>
	/// Both backups are overwritten every fixed step, so resume restores the motion from the last
	/// step before the pause.
	/// </summary>
	private Vector3 _remainingAngularVelocity;     // 멈추기전에 회전속도 백업

	/// <summary>
	/// Invisible anchor that the spring joint pulls the bullet toward. It is created in Start only
	/// if the prefab loads from Resources.
	/// </summary>
	private GameObject _ghostBullet;
	/*******************************************************************/

	/*******************************************************************/
	/*                                                         Functions                                                       */
	// Use this for initialization
	void Start () {
		_alive = true;
		_shooting = false;
		_canAlterShoot = true;
		_type = ConstantRes.BULLET_NORMAL;

		// Loaded by Resources path, so the prefab must live at that path under a Resources folder.
		GameObject ghostPrefab = Resources.Load ("Prefabs/Bullet/GhostBullet") as GameObject;
		if(ghostPrefab != null) {
			_ghostBullet = Instantiate(ghostPrefab) as GameObject;
		}
	}

	/*******************************************************************/
	public int GetBulletType() {
		return _type;
	}

	public void SetAlive(bool pBool) {
		_alive = pBool;
	}
	/// <summary>
	/// With pKillObject false the bullet only stops counting as alive and stays in the scene. With
	/// true it is also deactivated.
	/// </summary>
	private void Dead(bool pKillObject) {
		_alive = false;		

		if(pKillObject) {
			gameObject.SetActive(false);
		}
	}

	public bool IsAlive() {
		return _alive;
	}

	public bool CanAlterShoot() {
		return _canAlterShoot;
	}

	public bool IsShooting() {
		return _shooting;
	}
	/*******************************************************************/
	public void Fire (Vector3 pTargetPos, float pSpeed) {
		if (!_alive) return;
		if(!_canAlterShoot) return;

		// Only the first Fire of a shot frees the constraints, zeroes the velocity and records the
		// launch point. Later calls only retarget.
		if (!_shooting) {
			_shooting = true;
			
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			GetComponent<Rigidbody> ().velocity = Vector3.zero; // 속도 리셋...
			_originPos = transform.position;
		}
		float distance = Vector3.Distance (GetComponent<Rigidbody> ().position, pTargetPos); // 현재 거리

		// Stopping by name works because Launch is always started by name. This keeps at most one
		// Launch loop running.
		StopCoroutine ("Launch");

		// 2015.10.16 목표 거리 저장
		_distanceToTarget = distance;
		_targetPos = pTargetPos;


		// Example: launch point 20 units from the target. Once the bullet is 10 or fewer units
		// away, steering locks. Launch stays stopped, and the bullet coasts on its current
		// physics.
		if(distance <= Vector3.Distance(_originPos, pTargetPos) * 0.5f) {
			_canAlterShoot = false;
			return;
		}
		
		_speed += pSpeed;
		// Example: _speed 10 and pSpeed 8 gives 18. _speed 25 and pSpeed 10 gives 35, which is
		// capped to 30.
		_speed = Mathf.Min(Mathf.Max(MIN_SPEED, _speed), MAX_SPEED);

		StartCoroutine ("Launch");
		
	}
	
	
	/// <summary>
	/// Each frame, recomputes a velocity that carries the bullet to _targetPos at _speed across the
	/// ground, with enough lift to arc.
	/// </summary>
	private IEnumerator Launch() {
		while(_alive && _canAlterShoot) {
			Vector3 targetDisp = _targetPos - transform.position;
			float targetDistance = targetDisp.magnitude;

			Vector3 groundVelocity = targetDisp.normalized * _speed;
			float flightTime = targetDistance / _speed;
			float timeToMaxHeight = flightTime / 2;
			// Example with the default gravity of 9.81 down: distance 20 at speed 10 gives a
			// flight time of 2 and a time to apex of 1. Lift is 9.81 * 1 * (10 / 10) = 9.81 up, so
			// faster shots get proportionally more lift.
			Vector3 upwardVelocity = -Physics.gravity * timeToMaxHeight * (_speed / 10f);
			Vector3 overallVelocity = groundVelocity + upwardVelocity;
			
			// The velocity is applied only while it points toward positive z, so a target level
			// with or behind the bullet leaves the current motion alone.
			if(overallVelocity.z > 0) {
				// Zeroing first makes VelocityChange set the velocity to exactly overallVelocity,
				// instead of adding to the existing motion.
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().AddForce (overallVelocity, ForceMode.VelocityChange);
			
			}
			
			this.GetComponent<Rigidbody>().angularVelocity = _angularVel;

			yield return null;
		}
	}
	/*******************************************************************/
	
	/*******************************************************************/
	public void StartMove(GameObject pTargetObject) {
		if (!IsAlive ()) return;
		if (IsShooting ()) return;

		if (_springJoint == null) {
			_springJoint = gameObject.AddComponent("SpringJoint") as SpringJoint;
			_springJoint.autoConfigureConnectedAnchor = false;
			_springJoint.anchor = Vector3.zero;
			_springJoint.connectedAnchor = Vector3.zero;
			
			// A stiff spring with min and max distance near zero pulls the bullet's centre onto
			// the connected body's centre, with damping to limit oscillation.
			_springJoint.spring = 60;
			_springJoint.damper = 10;
			_springJoint.minDistance = 0.001f;
			_springJoint.maxDistance = 0.001f;
			_springJoint.connectedBody = pTargetObject.GetComponent<Rigidbody>();
		}
	}

	public void StopMove() {
		// Removing the joint lets the bullet rest where the spring left it.
		Destroy (_springJoint);
		_springJoint = null;
	}
	
	/// <summary>
	/// Impact sounds play on any hit faster than 1 unit per second, even before launch. Only a hit
	/// during a shot marks the bullet dead, and Dead(false) leaves it active.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag.Equals(ConstantRes.TAG_OBSTACLE_NORMAL)) {
			if(collision.relativeVelocity.magnitude > 1) {
				AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BALL_X_BLOCK, 0);
			}
		}
		if(collision.gameObject.tag.Equals(ConstantRes.TAG_OBSTACLE_BOARD)) {
			if(collision.relativeVelocity.magnitude > 1) {
				AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BOARD_X_BOARD, 0);
			}
		}
		if (!IsAlive ()) return;
		if (!IsShooting ()) return;

		Dead (false);
	}

    protected virtual void OnBulletCollision(Collision collision) {
    }

	// 폭파 버블...
	private void Blister() {
		if (_type != ConstantRes.BULLET_BLISTER) return;
		if (!_shooting) return;
	}

	public void ShowScore() {
	}

	/*******************************************************************/
	#region IPointerDownHandler implementation
	public void OnPointerDown (PointerEventData eventData) {
		// Input is ignored outside the GAMING state.
		if(Core.Instance.GetState() != GameState.GAMING) return;
		// 기존 bullet의 기준에서..
		
		Vector3 curPos = transform.position;
		// Only x comes from the pointer, so the bullet slides sideways along its own line without
		// changing height or depth.
		_ghostBullet.transform.position = new Vector3 (eventData.pointerCurrentRaycast.worldPosition.x, 
		                                               curPos.y, 
		                                               curPos.z); // 움직이기 전에 미리 위치시킴...
		

		StartMove (_ghostBullet);
	}
	#endregion
	
	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData eventData) {
		if(Core.Instance.GetState() != GameState.GAMING) return;

		// Releasing the pointer drops the spring, so the bullet stops following the ghost.
		StopMove ();
	}
	#endregion

	#region IDragHandler implementation
	/// <summary>
	/// Before launch, the pointer's height chooses between launching (upper area) and repositioning
	/// (lower area). After launch, any drag over the shoot layer steers.
	/// </summary>
	public void OnDrag (PointerEventData eventData) {
		if(Core.Instance.GetState() != GameState.GAMING) return;

		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (eventData.position.x, eventData.position.y, 0));

		if (!_shooting) {
			// 발사 측정
			if(eventData.position.y / Screen.height * BaseUIFactory.REF_HEIGHT > 350) {
				RaycastHit hit;
				// The bit mask restricts the ray to the single shoot layer.
				if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1<<ConstantRes.LAYER_SHOOT_RAYCAST)) {
					// The joint is removed first so the spring does not pull against the launch.
					StopMove ();
					
					float deltaGestureX = eventData.delta.x;
					float deltaGestureY = eventData.delta.y;
					// The gesture strength is the pointer's movement since the previous drag
					// event, not the total drag length.
					float gestureMag = Mathf.Sqrt (Mathf.Pow (deltaGestureX, 2) + Mathf.Pow (deltaGestureY, 2));
					
					// 좀 약하게 속도조절....
					float gestureBoost = 1;
					if (gestureMag > MAX_SPEED)
						gestureBoost = 1.5f;
					
					// Example: delta (30, 40) has magnitude 50, which is over 30, so the boost is
					// 1.5. The launch speed is 50 * 1.5 / 5 = 15.
					float launchSpeed = gestureMag * gestureBoost / 5;
					Fire (hit.point, launchSpeed);
					AudioManager.Instance.PlaySfx (ConstantRes.SOUND_SFX_BALL_LAUNCH, 0);
				}
			} else {
				// 위치 변경
				RaycastHit hit;
				// Repositioning uses the separate panel layer. The ghost takes the hit's x and the
				// bullet keeps its own y and z.
				if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1<<ConstantRes.LAYER_PANEL_RAYCAST)) {
					Vector3 curPos = transform.position;
					_ghostBullet.transform.position = new Vector3 (hit.point.x, 
					                                               curPos.y, 
					                                               curPos.z); // 움직이기 전에 미리 위치시킴...
					
					StartMove (_ghostBullet);
				}
			}
			
		} else {
			// 발사 중 사이드 각도
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1<<ConstantRes.LAYER_SHOOT_RAYCAST)) {

				Debug.DrawLine (ray.origin, hit.point);

				float deltaGestureX = eventData.delta.x;
				float deltaGestureY = eventData.delta.y;
				float gestureMag = Mathf.Sqrt (Mathf.Pow (deltaGestureX, 2) + Mathf.Pow (deltaGestureY, 2));

				// 좀 약하게 속도조절....
				float gestureBoost = 1;
				if (gestureMag > MAX_SPEED)
					gestureBoost = 1.5f;

				// Steering is half as strong as launching: the same (30, 40) delta adds 7.5
				// instead of 15.
				float steerSpeed = gestureMag * gestureBoost / 5 / 2;

				Fire (hit.point, steerSpeed);
			}
		}
	}
	#endregion

	/// <summary>
	/// Shotgun bullets skip both checks. Passing z 20 marks the bullet dead but keeps it visible.
	/// Falling below y -2 also deactivates it.
	/// </summary>
	protected virtual void CheckAlive() {
		if(!IsAlive()) return;
		if (_type == ConstantRes.BULLET_SHOTGUN) return;
		if(_alive) {
			if(transform.position.z > MAX_ANGLE) {
				Dead(false);
				return;
			}
		}
		if (transform.position.y < -2) {
			Dead(true);
		}
	}

	protected override void TimedUpdate() {
		base.TimedUpdate ();
		// The alive checks run every timed frame, so a bullet that leaves the bounds is caught
		// within one frame.
		CheckAlive ();
	}

	protected override void TimedFixedUpdate() {
		base.TimedFixedUpdate ();
		
		_remainingVelocity = GetComponent<Rigidbody>().velocity;            // 멈추기전에 속도백업
		_remainingAngularVelocity = GetComponent<Rigidbody>().angularVelocity;     // 멈추기전에 회전속도 백업
	}
	
	/// <summary>
	/// A pause during a shot locks steering for good, and after resume the bullet only coasts. The
	/// body is put to sleep only if it is awake.
	/// </summary>
	protected override void TimedPause() {
		base.TimedPause ();
		
		if(_shooting)
			_canAlterShoot = false;
			

		if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().IsSleeping()) {            
			GetComponent<Rigidbody>().Sleep();  // 리지드바디멈추기
		}
	}
	
	protected override void TimedResume() {
		base.TimedResume ();
		
		// The saved velocities are restored only if the body is still asleep, so a body that was
		// woken by something else keeps its current motion.
		if (GetComponent<Rigidbody>() && GetComponent<Rigidbody>().IsSleeping()) {
			GetComponent<Rigidbody>().WakeUp(); // 리지드바디 다시살리기
			GetComponent<Rigidbody>().velocity = _remainingVelocity;             // 멈췄을때의 속도로 되살림
			GetComponent<Rigidbody>().angularVelocity = _remainingAngularVelocity;      // 멈췄을때의 회전속도로 되살림
		}	
	}
}
