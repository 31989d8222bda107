using UnityEngine;

public class BaseUIEaseElasticOut : BaseUIEase
{
	public BaseUIEaseElasticOut() 
	{
	}
	
	/// <summary>
	/// progress runs 0..1 and is remapped using the stored period.
	/// </summary>
	public override void runAction(float progress)
	{
		if (myEaseTarget != null)
		{
			myEaseTarget.runAction(BaseUIActionFactory.easeElasticOut(progress, myPeriod));
		}
	}
}
