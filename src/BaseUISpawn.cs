/*
 * Runs child actions in parallel: each process call ticks every child that is not yet done, and
 * the spawn lasts as long as its longest child.
 */
using UnityEngine;

public class BaseUISpawn : BaseUIActionsList
{
    public BaseUISpawn ()
	{	
	}
	
	public override void init(BaseUIAction[] array)
	{
		base.init(array);
		
		if (array!= null)
		{
			for (int i = 0; i < array.Length; ++i)
			{
				// Example: children of 0.3 and 1.2 seconds give a spawn of 1.2 seconds.
				myTotalDuration = Mathf.Max(myTotalDuration, array[i].myTotalDuration);
			}
		}
	}
	
	public void addAction(BaseUIAction action)
	{
		myActionList.Add(action);
		myTotalDuration = Mathf.Max(myTotalDuration, action.myTotalDuration);
	}
	
	public override void process(float dt)
	{
		myCurrDuration += dt;

		if (myTotalDuration <= 0) return;
		
		for (int i = 0; i < myActionList.Count; ++i)
		{
			BaseUIAction action = myActionList[i];
			if (action.isDone())
			{
				continue;
			}
            
			action.process(dt);
		}
	}
}
