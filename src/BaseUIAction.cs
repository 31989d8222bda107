/*
 * Base of timed UI animations: startAction binds a target and resets time, process adds dt and
 * hands runAction a progress clamped to 0..1, and subclasses override runAction to apply it.
 */
using UnityEngine;

public class BaseUIAction
{
	public enum UIActionType
	{
		ACTION_MOVE = 1,
	}
	
    public float myTotalDuration;
	public float myCurrDuration;
	public BaseUIElement myTarget;

    public BaseUIAction()
	{
	}
	
	public virtual void init(float duration)
	{
		myTotalDuration = duration;
		myCurrDuration = 0f;
	}
	
	public virtual void startAction(BaseUIElement target)
	{
		myCurrDuration = 0f;
		myTarget = target;
	}
	
	public virtual void process(float dt)
	{
		myCurrDuration += dt;
		
		// With a zero duration runAction never runs, and isDone is already true.
		if (myTotalDuration <= 0) return;

        float progress = Mathf.Max(0.0f, Mathf.Min(myCurrDuration / myTotalDuration, 1));
		runAction(progress);
	}
	
	public virtual void runAction(float progress)
	{
	}
	
	public virtual bool isDone()
	{
		return myCurrDuration >= myTotalDuration;
	}
}
