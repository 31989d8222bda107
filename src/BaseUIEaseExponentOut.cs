using UnityEngine;

public class BaseUIEaseExponentOut : BaseUIEase
{
	public BaseUIEaseExponentOut () 
	{	
	}

   	/// <summary>
   	/// progress runs 0..1 and is remapped by the exponential curve.
   	/// </summary>
   	public override void runAction(float progress)
	{
		if (myEaseTarget != null)
		{
			myEaseTarget.runAction(BaseUIActionFactory.easeExponentOut(progress));
		}
	}
}
