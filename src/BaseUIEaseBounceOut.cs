using UnityEngine;

public class BaseUIEaseBounceOut : BaseUIEase
{
	public BaseUIEaseBounceOut() 
	{
	}
	
	/// <summary>
	/// progress runs 0..1 and is remapped by the bounce curve.
	/// </summary>
	public override void runAction(float progress)
	{
		if (myEaseTarget != null)
		{
			myEaseTarget.runAction(BaseUIActionFactory.easeBounceOut(progress));
		}
	}
}
