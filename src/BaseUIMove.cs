/*
 * Moves a UI element from its position at start toward a target position, linearly with progress.
 */
using UnityEngine;

public class BaseUIMove : BaseUIAction
{
	public Vector2 myStartPos;
	public Vector2 myTargetPos;
	public Vector2 myDeltaPos;
	
    public BaseUIMove ()
	{	
	}

	public void init(float duration, Vector2 target)
	{
		base.init(duration);
		myTargetPos = target;
	}

	public override void startAction(BaseUIElement target)
	{
		base.startAction(target);
		myStartPos = target.getPos();
		// Example: start (0,0) and target (100,50) give a delta of (100,50), so progress 0.5
		// places the element at (50,25).
		myDeltaPos = myTargetPos - myStartPos;
	}
	
	public override void runAction(float progress)
	{
		// Eased progress outside 0..1 overshoots the target.
		myTarget.setPos(myStartPos + (myDeltaPos * progress));
	}
}
