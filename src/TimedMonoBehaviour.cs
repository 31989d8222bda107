using UnityEngine;

/// <summary>
/// Base of the scripts that hold still while the game is paused: Update and FixedUpdate hand on to
/// TimedUpdate and TimedFixedUpdate only while Core is not paused, and TimedPause / TimedResume run
/// once when the game enters or leaves PAUSE.
/// </summary>
public class TimedMonoBehaviour : MonoBehaviour
{
	private bool _paused;

	private void Update()
	{
		if (!CheckPause())
			TimedUpdate();
	}

	private void FixedUpdate()
	{
		if (!CheckPause())
			TimedFixedUpdate();
	}

	/// <summary>
	/// Sends TimedPause or TimedResume once when the pause changes, from whichever of FixedUpdate
	/// and Update runs first, so no physics step runs between leaving PAUSE and TimedResume.
	/// </summary>
	private bool CheckPause()
	{
		bool pause = Core.Instance.TimePause();
		if (pause != _paused)
		{
			_paused = pause;
			if (pause)
				TimedPause();
			else
				TimedResume();
		}
		return pause;
	}

	protected virtual void TimedUpdate()
	{
	}

	protected virtual void TimedFixedUpdate()
	{
	}

	protected virtual void TimedPause()
	{
	}

	protected virtual void TimedResume()
	{
	}
}
