/*
 * Fades a UI element's alpha linearly from its value at start toward a target value, scaled by
 * progress.
 */
using UnityEngine;

public class BaseUIFadeTo : BaseUIAction
{
	public float myStartAlpha;
	public float myTargetAlpha;
	public float myDeltaAlpha;
	
    public BaseUIFadeTo ()
	{	
	}

	public void init(float duration, float target)
	{
		base.init(duration);
		myTargetAlpha = target;
	}
	
	public override void startAction(BaseUIElement target)
	{
		base.startAction(target);
		// Start alpha is read when the action starts, not at init, so it picks up the result of
		// earlier fades in a sequence.
		myStartAlpha = target.getAlpha();
		myDeltaAlpha = myTargetAlpha - myStartAlpha;
	}
	
	public override void runAction(float progress)
	{
        // Eased progress above 1 can push alpha past the target.
        myTarget.setAlpha(myStartAlpha + (myDeltaAlpha * progress));
	}
}
