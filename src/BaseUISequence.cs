/*
 * Runs child actions one after another. Each child starts on the shared target only once the
 * previous one finishes, and the sequence lasts the sum of their durations.
 */
using System;
using UnityEngine;

public class BaseUISequence : BaseUIActionsList
{
	private int myCurrAction;
	private float myFinishedDuration;

	public BaseUISequence()
	{
	}
	
	public override void init(BaseUIAction[] array)
	{
		base.init(array);
		
		for (int i = 0; i < array.Length; ++i)
		{
			myTotalDuration += array[i].myTotalDuration;
		}
		myCurrAction = 0;
		myFinishedDuration = 0f;
	}
	
	public override void process(float dt)
	{
		myCurrDuration += dt;
	
		if (myTotalDuration <= 0) return;
		
		if (myCurrAction >= myActionList.Count) return;
		
		while (true)
		{
			BaseUIAction action = myActionList[myCurrAction];
			action.process(dt);
			
			if (!action.isDone())
			{
				break;
			}
			
			// The loop goes on: the next child is started and fed the same dt in this frame, so
			// zero-length children all finish together.
			myFinishedDuration += action.myTotalDuration;
			
			myCurrAction++;
			
			if (myCurrAction >= myActionList.Count)
			{
				break;
			}
			
			myActionList[myCurrAction].startAction(myTarget);
		}
	}
}
