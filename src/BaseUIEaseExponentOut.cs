using UnityEngine;

public class BaseUIEaseExponentOut : BaseUIEase
{
	public BaseUIEaseExponentOut () 
	{	
	}

   	/// <summary>
   	/// dt here is progress 0..1, remapped by the exponential curve.
   	/// </summary>
   	public override void runAction(float dt)
	{
		if (myEaseTarget != null)
		{
			myEaseTarget.runAction(BaseUIActionFactory.easeExponentOut(dt));
		}
	}
}
