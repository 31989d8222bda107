/*
 * Scales a UI element from its scale at start toward a target scale, in proportion to progress.
 */
using UnityEngine;

public class BaseUIScale : BaseUIAction
{
	public Vector2 myStartScale;
	public Vector2 myTargetScale;
	public Vector2 myDeltaScale;
	
    public BaseUIScale ()
	{	
	}

	public void init(float duration, Vector2 target)
	{
		base.init(duration);
		myTargetScale = target;
	}

	public override void startAction(BaseUIElement target)
	{
		base.startAction(target);
		myStartScale = target.myScale;
		myDeltaScale = myTargetScale - myStartScale;
	}
	
	public override void runAction(float progress)
	{
		// Example: start (1,1), target (2,2) and progress 0.25 give a scale of (1.25,1.25).
		Vector2 scale = myStartScale + (myDeltaScale * progress);
		myTarget.setScale(scale);
	}
}
