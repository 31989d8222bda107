/*
 * Creates blocks and obstacles at run time in the scene of level index 1, then drives them in
 * three ways: by moving objects with Pointer.Move, by sending OnCollisionEnter directly, or by
 * advancing frames. The checks cover rigidbody constraints, whether objects are alive or active,
 * the stage manager's private object score read through reflection, and which sound clips are
 * playing. Add is also used by LevelScriptTests to wake scripts with their fields already set.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 10: blocks and obstacles in the Player's Game scene (level 2, no tutorial).</summary>
public class ObstacleTests : EngineTest
{
	/// <summary>Adds an object as a level scene holds it: made inactive, its fields set, then woken.
	/// A tagged one is a locked body (Rigidbody, BoxCollider), run a frame so that it has started.</summary>
	internal static T Add<T>(string name, Vector3 at, string tag = null, Action<T> set = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// Made inactive first so that the component's wake-up runs only after its fields have been
		// set.
		go.SetActive(false);
		go.transform.position = at;
		// The tag is what makes the object a locked body: a box collider and a rigidbody frozen on
		// every axis.
		if (tag != null)
		{
			go.tag = tag;
			go.AddComponent<BoxCollider>();
			go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		}
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		// Activation runs the component's wake-up with the fields from the callback in place.
		go.SetActive(true);
		// Running one frame lets a tagged object's Start run before the test acts on it.
		if (tag != null) EngineLoop.RunFrame();
		return c;
	}

	private static readonly string Normal = ConstantRes.TAG_OBSTACLE_NORMAL;
	/// <summary>
	/// The default spot for a new obstacle, at the same depth as the level's objects.
	/// </summary>
	private static readonly Vector3 At = new Vector3(0, 2, 8);

	/// <summary>
	/// Reads the stage manager's private object score by its field name, so renaming that field
	/// breaks every check that uses it.
	/// </summary>
	private static int ObjectScore() { return (int)typeof(StageManager).GetField("_objectScore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StageManager.Instance); }

	/// <summary>
	/// The first three audio sources carry music and the meter, so only the remaining ones are
	/// searched for effect clips.
	/// </summary>
	private static bool Played(string clip) { return AudioManager.Instance.GetComponents<AudioSource>().Skip(3).Any(s => s.isPlaying && s.clip.name == clip); }

	/// <summary>
	/// Delivers a collision naming the other object with a relative velocity of the given speed
	/// along z, which the impact thresholds read.
	/// </summary>
	private static void Hit(Component c, Component by, float speed) { c.SendMessage("OnCollisionEnter", new Collision(by.gameObject, Vector3.forward * speed)); }

	private void Level() { Boot(); OpenLevel(1); }

	[Fact]
	public void AHitObstacleIsUnlockedAndKnockedDownAddsItsPointsAndAFallenBlockIsGone()
	{
		Level();
		// The ball moved onto the wall unlocks it and plays the ball-on-block sound, but the wall
		// stays alive until it is knocked down.
		ObstacleNormal wall = Add<ObstacleNormal>("Wall", At, Normal, o => o._point = 500);
		Pointer.Move("Bullet", At);
		Assert.Equal(RigidbodyConstraints.None, wall.GetComponent<Rigidbody>().constraints);
		Assert.True(Played(ConstantRes.SOUND_SFX_BALL_X_BLOCK) && wall.IsAlive());
		// Lowered to y = 0.9, the wall counts as knocked down and adds its 500 points.
		Pointer.Move("Wall", new Vector3(0, 0.9f, 8));
		Assert.False(wall.IsAlive());
		Assert.Equal(500, ObjectScore());

		// Moved below the level, the block destroys itself and logs it.
		Pointer.Move("Block", new Vector3(0, -11, 10));
		Assert.Null(GameObject.Find("Block"));
		Assert.Contains("Target: Really dead, kill object", Log);
	}

	[Fact]
	public void ABlockAtRestOutOfViewIsGoneUnlessKinematicOrTurning()
	{
		Level();
		TargetNormal block = Find<TargetNormal>();
		Rigidbody body = block.GetComponent<Rigidbody>();
		// A kinematic block stays alive out of view at z = -10, and so does a turning one; once it
		// is at rest it dies and is deactivated.
		body.isKinematic = true;
		Pointer.Move("Block", new Vector3(0, 0.5f, -10));
		Assert.True(block.IsAlive());
		body.isKinematic = false;
		body.angularVelocity = new Vector3(0, 0, 0.5f);
		Frames(0.1f);
		Assert.True(block.IsAlive());
		body.angularVelocity = Vector3.zero;
		Frames(0.1f);
		Assert.False(block.IsAlive() || block.gameObject.activeSelf);
	}

	[Fact]
	public void GroundHitsLeaveAnObstacleLockedAndPushingModePushesUntilItIsKnocked()
	{
		Level();
		Transform ground = new GameObject("Ground") { tag = ConstantRes.TAG_GROUND }.transform;
		ObstacleNormal wall = Add<ObstacleNormal>("Wall", At, Normal);
		// A hit from an object tagged as ground leaves the wall frozen.
		Hit(wall, ground, 5);
		Assert.Equal(RigidbodyConstraints.FreezeAll, wall.GetComponent<Rigidbody>().constraints);

		// In pushing mode the obstacle is driven sideways while it stands: after 0.5 s its x speed
		// is 3.
		Rigidbody body = Add<Obstacle>("Pusher", new Vector3(3, 2, 8), Normal, o => { o._pushingMode = true; o._pushingForceX = 6; o._point = 100; }).GetComponent<Rigidbody>();
		Frames(0.5f);
		Assert.Equal(3f, body.velocity.x, 3);
		// Once knocked, it unlocks and the push stops, so its speed no longer changes and its 100
		// points count.
		Pointer.Move("Pusher", new Vector3(3, 0.5f, 8));
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		float speed = body.velocity.x;
		Frames(0.5f);
		Assert.Equal(speed, body.velocity.x);
		Assert.Equal(100, ObjectScore());
	}

	[Fact]
	public void ABombHitByABallPushesTheBodiesInItsRadiusAndGoes()
	{
		Level();
		// With a radius of 3, the body at x = 2.9 lies inside the blast and the one at x = -4 lies
		// outside.
		ObstacleBomb bomb = Add<ObstacleBomb>("Bomb", At, Normal, b => { b._explodeForce = 10; b._explodeRadius = 3; });
		Rigidbody near = Add<Transform>("Near", new Vector3(2.9f, 2, 8), Normal).GetComponent<Rigidbody>();
		Rigidbody far = Add<Transform>("Far", new Vector3(-4, 2, 8), Normal).GetComponent<Rigidbody>();
		// A block hitting the bomb does not set it off; only the ball does.
		Hit(bomb, Find<TargetNormal>(), 5);
		Assert.True(bomb.IsAlive());

		// The ball sets it off: the bomb deactivates, spawns the explosion and plays its sound,
		// and pushes the near body up and to the right while leaving the far body and its own body
		// still.
		Pointer.Move("Bullet", At);
		Assert.False(bomb.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.True(Played(ConstantRes.SOUND_SFX_EXPLODE));
		Assert.True(near.velocity.x > 0 && near.velocity.y > 0);
		Assert.Equal(Vector3.zero, far.velocity);
		Assert.Equal(Vector3.zero, bomb.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void ABonusBlockHitByABallHidesItsBallAndAddsOneAtTheSpawnPoint()
	{
		Level();
		GameObject inner = new GameObject("Inner");
		// The inner ball is parented to the bonus block so that it is the ball the block hides.
		ObstacleBullet bonus = Add<ObstacleBullet>("Bonus", At, Normal, b => { b._insideBall = inner; inner.transform.SetParent(b.transform); });
		// A block hit does nothing; the ball must hit it.
		Hit(bonus, Find<TargetNormal>(), 5);
		Assert.True(bonus.IsAlive() && inner.activeSelf);

		// Hit by the ball, it hides itself and the inner ball and spawns one extra ball under
		// Bullets near the spawn point, which makes two balls in all.
		Pointer.Move("Bullet", At);
		Assert.False(bonus.IsAlive() || inner.activeSelf);
		Assert.True(Played(ConstantRes.SOUND_SFX_EXTRABALL));
		Transform extra = GameObject.Find("Bullet1(Clone)").transform;
		Assert.Equal("Bullets", extra.parent.name);
		Assert.InRange(extra.position.x, 0, 0.6f);
		Assert.True(extra.position.y == 0.5f && extra.position.z == 0);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag(ConstantRes.TAG_BULLET).Length);
	}

	[Fact]
	public void ASwingingObstacleSwingsBetweenItsSides()
	{
		Level();
		// With an angle of 30 and a speed of π, it starts at -30° (330) and reaches +30° a second
		// later, so a full swing takes two seconds.
		ObstacleSwing swing = Add<ObstacleSwing>("Swing", At, Normal, s => { s._swingAngle = 30; s._swingSpeed = Mathf.PI; });
		Assert.Equal(330, swing.transform.eulerAngles.z, 0);
		Frames(1);
		Assert.Equal(30, swing.transform.eulerAngles.z, 0);
		Frames(1);
		Assert.Equal(330, swing.transform.eulerAngles.z, 0);
	}

	[Fact]
	public void PauseKeepsTheMotionOfBlocksAndObstaclesAndOnesAtRestResumeStill()
	{
		Level();
		Rigidbody[] bodies = { Find<TargetNormal>().GetComponent<Rigidbody>(), Add<ObstacleNormal>("Wall", At, Normal).GetComponent<Rigidbody>() };
		Vector3 motion = new Vector3(0, 0, 2);
		// Both the block and the obstacle are given the same motion before the pause.
		foreach (Rigidbody body in bodies) body.velocity = motion;
		Tap("Game/btn_pause_off");
		// Pausing puts every body to sleep, and resuming gives each one back its velocity.
		Assert.All(bodies, body => Assert.True(body.IsSleeping()));
		Tap("Game/btn_close_off");
		Assert.All(bodies, body => Assert.Equal(motion, body.velocity));

		// At rest by the next pause: nothing of the last one comes back.
		foreach (Rigidbody body in bodies) body.Sleep();
		Tap("Game/btn_pause_off");
		Tap("Game/btn_close_off");
		Assert.All(bodies, body => Assert.Equal(Vector3.zero, body.velocity));
	}

	[Fact]
	public void ImpactsAboveSpeedOnePlayTheirSounds()
	{
		Level();
		TargetNormal block = Find<TargetNormal>();
		ObstacleNormal wall = Add<ObstacleNormal>("Wall", At, Normal);
		// A speed of exactly 1 plays nothing in either direction; 1.5 does, so the threshold is
		// strictly above 1.
		Hit(block, wall, 1);
		Hit(wall, block, 1);
		Assert.False(Played(ConstantRes.SOUND_SFX_BLOCK_X_BLOCK));
		Hit(block, wall, 1.5f);
		Assert.True(Played(ConstantRes.SOUND_SFX_BLOCK_X_BLOCK));

		ObstacleBoard board = Add<ObstacleBoard>("Board", new Vector3(3, 2, 8), ConstantRes.TAG_OBSTACLE_BOARD);
		ObstacleSwingBoard swingBoard = Add<ObstacleSwingBoard>("SwingBoard", new Vector3(-3, 2, 8), ConstantRes.TAG_OBSTACLE_BOARD);
		// Board against board follows the same rule: 0.5 is silent and 2 plays.
		Hit(board, swingBoard, 0.5f);
		Assert.False(Played(ConstantRes.SOUND_SFX_BOARD_X_BOARD));
		Hit(board, swingBoard, 2);
		Assert.True(Played(ConstantRes.SOUND_SFX_BOARD_X_BOARD));
		// A swinging board plays its sound even at zero speed.
		Hit(swingBoard, block, 0);
		Assert.True(Played(ConstantRes.SOUND_SFX_BALL_X_SWING));
	}

	[Fact]
	public void TheGroundPinsXAndTheGhostTurnsOffOnATrigger()
	{
		Level();
		// Ground at x = 2; a trigger stay from the block moves the block to the ground's x,
		// leaving it at (2, 0.5, 10).
		Ground ground = Add<Ground>("Ground", new Vector3(2, -5, 0));
		ground.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		ground.SendMessage("OnTriggerStay", Find<TargetNormal>().collider);
		Assert.Equal(new Vector3(2, 0.5f, 10), GameObject.Find("Block").transform.position);

		GameObject ghost = GameObject.Find("GhostBullet(Clone)");
		// The ghost ball moved onto the ground turns off both its object and its collider.
		Pointer.Move("GhostBullet(Clone)", ground.transform.position);
		Assert.False(ghost.activeSelf || ghost.GetComponent<Collider>().enabled);
	}
}
