/*
 * Places level-script components at run time into the scene of level index 1 and checks their
 * motion against simulated time. Each component goes through ObstacleTests.Add, so its fields are
 * set before the object wakes. The helpers build configured instances: a circular mover, a shuttle
 * between two marker points, a score text, and bare marker objects at depth 8 that can start
 * inactive. Each test calls Level first, which boots and opens the level.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 11: the level scripts, added to the Player's Game scene as a level holds them.</summary>
public class LevelScriptTests : EngineTest
{
	/// <summary>
	/// Untagged, so the object gets no body and no frame is run; every script starts at (0, 2, 8).
	/// </summary>
	private static T Add<T>(string name, System.Action<T> set = null) where T : Component { return ObstacleTests.Add(name, new Vector3(0, 2, 8), null, set); }

	/// <summary>
	/// A plain marker used as a path point, as an object to drop (made active later) or as an
	/// object to move.
	/// </summary>
	private static GameObject Thing(float x, float y, bool active = true)
	{
		GameObject go = new GameObject("Thing");
		go.transform.position = new Vector3(x, y, 8);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// At π/2 radians a second the mover makes a quarter turn each second; clockwise sets the
	/// direction.
	/// </summary>
	private static CircularMotion Round(bool clockwise) { return Add<CircularMotion>("Round", c => { c._speed = Mathf.PI / 2; c._radiusWidth = 2; c._radiusHeight = 1; c._offsetHeight = 3; c._clockwise = clockwise; }); }

	/// <summary>
	/// Placing it on the first point, (-2, 1), inside the callback fixes its position before it
	/// wakes.
	/// </summary>
	private static P2PMotion Shuttle() { return Add<P2PMotion>("Shuttle", p => { p._speed = 2; p._point1 = Thing(-2, 1); p._point2 = Thing(2, 1); p.transform.position = p._point1.transform.position; }); }

	/// <summary>
	/// The text and renderer components are added inside the callback so they exist when the script
	/// wakes.
	/// </summary>
	private static MeshRenderer Score() { return Add<ScoreText>("Score", s => { s._score = "+500"; s.gameObject.AddComponent<TextMesh>(); s.gameObject.AddComponent<MeshRenderer>(); }).GetComponent<MeshRenderer>(); }

	private void Level() { Boot(); OpenLevel(1); }

	[Fact]
	public void CircularAndPointToPointMotionsFollowTheirPaths()
	{
		Level();
		Transform round = Round(false).transform, back = Round(true).transform, shuttle = Shuttle().transform;
		// After one second, a quarter turn, the anticlockwise mover is at (0, 4, 8) and the
		// clockwise one is back at (0, 2, 8).
		Frames(1);
		Assert.True(round.position == new Vector3(0, 4, 8) && back.position == new Vector3(0, 2, 8));
		Assert.Equal(0, shuttle.position.x, 3);
		// By 2.5 s at speed 2 the shuttle reached x = 2 at 1.5 s and has come back about one unit,
		// to x near 1.
		Frames(1.5f);
		Assert.InRange(shuttle.position.x, 0.9f, 1.1f);
	}

	[Fact]
	public void ControllersWaitingOnATargetDropOrMoveOnceItFalls()
	{
		Level();
		// A locked wall is the target; until it falls, none of the controllers act.
		Obstacle target = ObstacleTests.Add<Obstacle>("Wall", new Vector3(0, 2, 8), ConstantRes.TAG_OBSTACLE_NORMAL);
		GameObject drop = Thing(0, 0, false), drop1 = Thing(0, 0, false), drop2 = Thing(0, 0, false), moved39 = Thing(2, 5), moved40 = Thing(2, 6);
		GameObject c32 = Add<LevelController32>("C32", c => { c._target = target; c._drop = drop; }).gameObject;
		GameObject c33 = Add<LevelController33>("C33", c => { c._target = target; c._drop = new[] { drop1, drop2 }; }).gameObject;
		GameObject c39 = Add<LevelController39>("C39", c => { c._target = target; c._moveObject = moved39; }).gameObject;
		GameObject c40 = Add<LevelController40>("C40", c => { c._target = target; c._moveObject = moved40; }).gameObject;
		Frames(2);
		Assert.False(drop.activeSelf || drop1.activeSelf || drop2.activeSelf);
		Assert.True(moved39.transform.position.x == 2 && moved40.transform.position.x == 2);

		// Moving the wall down to y = 0.5 counts as its fall: the drop controllers activate their
		// objects and switch themselves off at once.
		Pointer.Move("Wall", new Vector3(0, 0.5f, 8));
		Assert.True(drop.activeSelf && drop1.activeSelf && drop2.activeSelf);
		Assert.False(c32.activeSelf || c33.activeSelf);
		// The movers wait about a second after the fall before moving.
		Frames(0.9f);
		Assert.Equal(2, moved39.transform.position.x);
		Frames(1.6f);
		// By 2.5 s controller 39 has taken its object from x = 2 to about -1.5 and stays active,
		// while controller 40 has set its object to (-0.4, 6, 8) and switched itself off.
		Assert.InRange(moved39.transform.position.x, -1.7f, -1.3f);
		Assert.True(c39.activeSelf);
		Assert.Equal(new Vector3(-0.4f, 6, 8), moved40.transform.position);
		Assert.False(c40.activeSelf);
	}

	[Fact]
	public void ControllersMoveTheirObjectsAfterASecond()
	{
		Level();
		GameObject mirrored = Thing(2, 1), pingPong = Thing(2, 2), low = Thing(-1, 1), high = Thing(1, 3);
		GameObject c34 = Add<LevelController34>("C34", c => c._moveObject = mirrored).gameObject;
		Add<LevelController35>("C35", c => { c._moveObject1 = low; c._moveObject2 = high; });
		GameObject c36 = Add<LevelController36>("C36", c => c._moveObject = pingPong).gameObject;
		// For the first 0.9 s nothing moves.
		Frames(0.9f);
		Assert.True(mirrored.transform.position.x == 2 && low.transform.position.y == 1);
		// At 1.5 s the two objects from controller 35 move as mirror images about y = 2 (they
		// start at 1 and 3), so their heights always sum to 4 and the low one keeps x = -1.
		Frames(0.6f);
		float peak = low.transform.position.y;
		Assert.InRange(peak, 2, 3);
		Assert.Equal(4, peak + high.transform.position.y, 3);
		Assert.Equal(new Vector3(-1, peak, 8), low.transform.position);
		Frames(0.7f);
		Assert.True(low.transform.position.y < peak);
		// At 2.5 s controller 34 has mirrored its object from x = 2 to x = -2 and switched off,
		// while controller 36's object swings to about -1.5 with its controller still active.
		Frames(0.3f);
		Assert.Equal(new Vector3(-2, 1, 8), mirrored.transform.position);
		Assert.False(c34.activeSelf);
		Assert.InRange(pingPong.transform.position.x, -1.7f, -1.3f);
		Assert.True(c36.activeSelf);
	}

	[Fact]
	public void CameraFacingLiesParallelToTheView()
	{
		Level();
		// Turned 90° about y, the camera looks along +x.
		Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
		Transform face = Add<CameraFacing>("Face").transform;
		Transform reverse = Add<CameraFacing>("Reverse", c => { c.reverseFace = true; c.axis = CameraFacing.Axis.down; }).transform;
		// The default facing points forward toward -x with up unchanged; reversed with the down
		// axis, it points along +x with up flipped.
		Frames(0.1f);
		Assert.True(face.rotation * Vector3.forward == Vector3.left && face.rotation * Vector3.up == Vector3.up);
		Assert.True(reverse.rotation * Vector3.forward == Vector3.right && reverse.rotation * Vector3.up == Vector3.down);
	}

	[Fact]
	public void ScoreTextWaitsFadesInFadesOutAndRises()
	{
		Level();
		MeshRenderer text = Score();
		// At 0.3 s the text is set but still fully transparent.
		Frames(0.3f);
		Assert.Equal("+500", text.GetComponent<TextMesh>().text);
		Assert.Equal(0, text.material.color.a);
		// From 0.9 s it fades in, reaching nearly full alpha by 1.3 s without moving; by 1.8 s it
		// is fading out and has risen to about 2.2, and by 2.3 s it is inactive.
		Frames(0.6f);
		Assert.InRange(text.material.color.a, 0.5f, 0.9f);
		Frames(0.4f);
		Assert.InRange(text.material.color.a, 0.95f, 1);
		Assert.Equal(2, text.transform.position.y);
		Frames(0.5f);
		Assert.InRange(text.material.color.a, 0.2f, 0.8f);
		Assert.InRange(text.transform.position.y, 2.1f, 2.3f);
		Frames(0.5f);
		Assert.False(text.gameObject.activeSelf);
	}

	[Fact]
	public void LevelScriptsHoldStillWhilePaused()
	{
		Level();
		Transform round = Round(false).transform, shuttle = Shuttle().transform;
		GameObject pingPong = Thing(2, 2);
		Add<LevelController36>("C36", c => c._moveObject = pingPong);
		MeshRenderer text = Score();
		// After 0.2 s of play comes a pause of three seconds, during which no script advances.
		Frames(0.2f);
		Tap("Game/btn_pause_off");
		Vector3[] before = { round.position, shuttle.position };
		Frames(3);
		Assert.Equal(before, new[] { round.position, shuttle.position });
		// Still transparent after 3.2 s in total, because only the 0.2 s before the pause counted
		// toward its wait.
		Assert.Equal(0, text.material.color.a);
		Tap("Game/btn_close_off");
		Frames(0.6f);
		Assert.NotEqual(before, new[] { round.position, shuttle.position });
		Assert.True(text.material.color.a > 0);
		// After the 0.6 s since resuming, only 0.8 s of unpaused time has passed, so the
		// one-second wait is not over; half a second later the object moves.
		Assert.Equal(2, pingPong.transform.position.x);
		Frames(0.5f);
		Assert.True(pingPong.transform.position.x < 2);
	}
}
