using UnityEngine;

public class BaseUIEaseBounceOut : BaseUIEase
{
	public BaseUIEaseBounceOut() 
	{
	}
	
	/// <summary>
	/// dt here is progress 0..1, remapped by the bounce curve.
	/// </summary>
	public override void runAction(float dt)
	{
		if (myEaseTarget != null)
		{
			myEaseTarget.runAction(BaseUIActionFactory.easeBounceOut(dt));
		}
	}
}
