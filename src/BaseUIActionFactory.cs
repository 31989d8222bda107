/*
 * Builds configured animation actions and ease wrappers, each returned unstarted. It also holds
 * the easing curves that the wrappers use to remap linear progress 0..1 before passing it to their
 * inner action.
 */
using System;
using UnityEngine;

public class BaseUIActionFactory
{
	public static BaseUIMove addMove(float duration, Vector2 targetPos)
	{
		BaseUIMove action = new BaseUIMove();
		action.init(duration, targetPos);
		return action;
	}
	
	public static BaseUIScale addScale(float duration, Vector2 targetScale)
	{
		BaseUIScale action = new BaseUIScale();
		action.init(duration, targetScale);
		return action;
	}
	
	public static BaseUIFadeTo addFadeTo(float duration, float alpha)
	{
		BaseUIFadeTo action = new BaseUIFadeTo();
		action.init(duration, alpha);
		return action;
	}
	
	public static BaseUIDelayTime addDelayTime(float duration)
	{
		BaseUIDelayTime delayTime = new BaseUIDelayTime();
		delayTime.init(duration);
		return delayTime;
	}
	
	/// <summary>
	/// Ease wrappers take their duration from the action passed in, so build that action first.
	/// </summary>
	public static BaseUIEaseExponentOut addEaseExponentOut(BaseUIAction action)
	{
		BaseUIEaseExponentOut ease = new BaseUIEaseExponentOut();
		ease.init(action);
		return ease;
	}
	
	public static BaseUIEaseElasticOut addEaseElasticOut(BaseUIAction action, float period = 0.3f)
	{
		BaseUIEaseElasticOut ease = new BaseUIEaseElasticOut();
		ease.init(action, period);
		return ease;
	}
	
	public static BaseUIEaseBounceOut addEaseBounceOut(BaseUIAction action)
	{
		BaseUIEaseBounceOut ease = new BaseUIEaseBounceOut();
		ease.init(action);
		return ease;
	}
	
	/// <summary>
	/// A sequence lasts the sum of its parts; a spawn lasts as long as its longest part.
	/// </summary>
	public static BaseUISequence addSequence(BaseUIAction[] array)
	{
		BaseUISequence sequence = new BaseUISequence();
		sequence.init(array);
		return sequence;
	}
	
	public static BaseUISpawn addSpawn(BaseUIAction[] array)
	{
		BaseUISpawn spawn = new BaseUISpawn();
		spawn.init(array);
		return spawn;
	}

	
	#region USING
	
	/// <summary>
	/// Exponential easing out
	/// </summary>
	/// <param name="time">Progress from 0 ~ 1</param>
	public static float easeExponentOut(float time)
	{
		// Example: time 0.5 gives 1 - 2^-5 = 0.96875. At time 1 the result is pinned to exactly 1,
		// since 1 - 2^-10 would fall just short.
		return time >= 1f ? 1f : -Mathf.Pow(2f, -10f * time) + 1f;
	}
	
	/// <summary>
	/// Elastic easing out
	/// </summary>
	/// <param name="time">Progress from 0 ~ 1</param>
	public static float easeElasticOut(float time, float period)
	{
		float s = 0;
		
		// The endpoints pass through unchanged, so the curve starts at 0 and ends at 1. Between
		// them the damped sine can overshoot above 1.
		if (time <= 0f || time >= 1f)
		{
			s = time;
		}
		else
		{
			float t = period / 4f;
			s = Mathf.Pow(2, -10 * time) * Mathf.Sin((time - t) * (2 * Mathf.PI) / period) + 1;
		}
		
		return s;
	}
	
	/// <summary>
	/// Bounce easing out
	/// </summary>
	/// <param name="time">Progress from 0 ~ 1</param>
	public static float easeBounceOut(float time)
	{
		// The curve is four parabolic arcs split at 4/11, 8/11 and 10/11. Example: time 0.5 falls
		// in the second arc, where 0.5 - 6/11 ≈ -0.0455 and 7.5625 * 0.00207 + 0.75 ≈ 0.7656.
		if (time < 4f / 11f)
		{
			return (121f * time * time) / 16f;
		}
		else if (time < 8f / 11f)
		{
			time -= 6f / 11f;
			return (121f / 16f * time * time) + (3f / 4f);
		}
		else if (time < 10f / 11f)
		{
			time -= 9f / 11f;
			return (121f / 16f * time * time) + (15f / 16f);
		}
		
		time -= 10.5f / 11f;
		return (121f / 16f * time * time) + (63f / 64f);
	}
	
	#endregion
}
