/*
 * Base for ease wrappers: it copies the inner action's duration, and starting the wrapper also
 * starts the inner action on the same target.
 */
using UnityEngine;

public class BaseUIEase : BaseUIAction
{
	protected BaseUIAction myEaseTarget;
	protected float myPeriod;

	public BaseUIEase()
	{
	}
	
	public virtual void init(BaseUIAction target, float period = 0f)
	{
		base.init(target.myTotalDuration);
		
		myPeriod = period;
		
		myEaseTarget = target;
	}
	
	public override void startAction(BaseUIElement target)
	{
		base.startAction(target);
		myEaseTarget.startAction(target);
	}
}
