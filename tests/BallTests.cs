/*
 * Checks how the Bullet in level index 1 is dragged, fired, steered, spent, removed, paused and
 * resumed. Each test moves the ball with Pointer and reads its state through Bullet's public
 * checks, its Rigidbody, its SpringJoint, and its private _speed read by reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Job 9: the ball in the Player's Game scene (level 2, no tutorial).</summary>
public class BallTests : EngineTest
{
	/// <summary>
	/// SetGameLevel takes a 0-based level, so 1 opens Game_2.
	/// </summary>
	private Bullet Ball()
	{
		Boot();
		OpenLevel(1);
		return GameObject.Find("Bullet").GetComponent<Bullet>();
	}

	private static float Speed(Bullet b) { return (float)typeof(Bullet).GetField("_speed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b); }

	/// <summary>
	/// Drags the ball 200 px up the screen, from y 900 to 1100.
	/// </summary>
	private static void Flick() { Assert.True(Pointer.Drag("Bullet", 320, 900, 320, 1100)); }

	[Fact]
	public void DragLowPullsTheBallToTheFingerAndAFlickHighFiresIt()
	{
		Bullet ball = Ball();
		// A drag along y 100 leaves no joint, but an explicit OnDrag at (500, 100) adds one, with
		// its body pulled to x 0.75 and kept at the ball's z.
		Assert.True(Pointer.Drag("Bullet", 320, 100, 500, 100));
		Assert.Null(ball.GetComponent<SpringJoint>());
		ball.OnDrag(new PointerEventData(null) { position = new Vector2(500, 100) });
		SpringJoint joint = ball.GetComponent<SpringJoint>();
		Assert.Equal(0.75f, joint.connectedBody.position.x, 2);
		Assert.Equal(ball.transform.position.z, joint.connectedBody.position.z);
		Assert.Equal(60, joint.spring);

		Flick();
		Rigidbody body = ball.GetComponent<Rigidbody>();
		Assert.True(ball.IsShooting() && ball.CanAlterShoot());
		Assert.Null(ball.GetComponent<SpringJoint>());
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Assert.Equal(30f, Speed(ball));
		Assert.True(body.velocity.z > 20 && body.velocity.y > 0 && body.velocity.x == 0);
		Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == ConstantRes.SOUND_SFX_BALL_LAUNCH);
	}

	[Fact]
	public void SteeringLocksHalfWayAndOnlyAHitDuringAShotSpendsTheBall()
	{
		Bullet ball = Ball();
		Pointer.Move("Bullet", new Vector3(0, 0.5f, 0));
		Assert.True(ball.IsAlive());

		// A 10 px drag gives a speed of 11.2 rather than the 30 of a full flick.
		Assert.True(Pointer.Drag("Bullet", 320, 900, 320, 910));
		Assert.Equal(11.2f, Speed(ball), 3);
		Pointer.Move("Bullet", new Vector3(0, 1, 4));
		Flick();
		Assert.True(ball.CanAlterShoot());
		Assert.Equal(30f, Speed(ball));

		// At y 8, z 12 a flick no longer steers the ball, and moving it leaves the velocity
		// unchanged.
		Pointer.Move("Bullet", new Vector3(0, 8, 12));
		Vector3 before = ball.GetComponent<Rigidbody>().velocity;
		Flick();
		Assert.False(ball.CanAlterShoot());
		Pointer.Move("Bullet", new Vector3(0, 5, 12));
		Assert.Equal(before, ball.GetComponent<Rigidbody>().velocity);
		Assert.True(ball.IsAlive());

		// A hit at y 0.5, z 10 during the shot spends the ball but keeps it active.
		Pointer.Move("Bullet", new Vector3(0, 0.5f, 10));
		Assert.False(ball.IsAlive());
		Assert.True(ball.gameObject.activeSelf);
	}

	[Fact]
	public void ABallPastZ20IsSpentAndOneBelowYMinus2IsRemoved()
	{
		Bullet ball = Ball();
		// Below y −2 the ball is both spent and deactivated.
		Pointer.Move("Bullet", new Vector3(0, -3, 0));
		Assert.False(ball.IsAlive() || ball.gameObject.activeSelf);

		// The added ball appears after some frames as a clone named Bullet1(Clone).
		StageManager.Instance.AddBullet();
		Frames(0.1f);
		Bullet extra = GameObject.Find("Bullet1(Clone)").GetComponent<Bullet>();
		Assert.True(extra.IsAlive());
		Pointer.Move("Bullet1(Clone)", new Vector3(0, 0.5f, 21));
		Assert.False(extra.IsAlive());
		Assert.True(extra.gameObject.activeSelf);
	}

	[Fact]
	public void PauseSleepsAShotAndResumeRestoresItsVelocities()
	{
		Bullet ball = Ball();
		Flick();
		Rigidbody body = ball.GetComponent<Rigidbody>();
		Vector3 velocity = body.velocity;

		// Pausing puts the body to sleep with zero velocity and blocks steering; closing the
		// dialog brings back the earlier velocity and the GAMING state.
		Tap("Game/btn_pause_off");
		Assert.True(body.IsSleeping());
		Assert.Equal(Vector3.zero, body.velocity);
		Assert.False(ball.CanAlterShoot());
		Frames(1);
		Tap("Game/btn_close_off");
		Assert.Equal(GameState.GAMING, Core.Instance.GetState());
		Assert.Equal(velocity, body.velocity);
		Assert.False(body.IsSleeping());
	}
}
