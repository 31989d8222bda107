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
		bool pause = Core.Instance.TimePause();
		if (pause != _paused)
		{
			_paused = pause;
			if (pause)
				TimedPause();
			else
				TimedResume();
		}

		if (!pause)
			TimedUpdate();
	}

	private void FixedUpdate()
	{
		if (!Core.Instance.TimePause())
			TimedFixedUpdate();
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
