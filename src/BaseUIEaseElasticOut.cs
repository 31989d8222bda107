using UnityEngine;

public class BaseUIEaseElasticOut : BaseUIEase
{
	public BaseUIEaseElasticOut() 
	{
	}
	
	/// <summary>
	/// dt here is progress 0..1, remapped using the stored period.
	/// </summary>
	public override void runAction(float dt)
	{
		if (myEaseTarget != null)
		{
			myEaseTarget.runAction(BaseUIActionFactory.easeElasticOut(dt, myPeriod));
		}
	}
}
