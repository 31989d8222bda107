/*
 * Shared base for sequence and spawn: it holds the child actions and starts every one on the same
 * target when the list starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseUIActionsList : BaseUIAction
{
	public List<BaseUIAction> myActionList = new List<BaseUIAction>();

	public BaseUIActionsList()
	{
	}
	
	public virtual void init(BaseUIAction[] array)
	{
		// Duration starts at zero; subclasses add the children's durations to it.
		base.init(0);
		
		if (array != null)
		{
			for (int i = 0; i < array.Length; ++i)
			{
				myActionList.Add(array[i]);	
			}
		}
	}
	
	public override void startAction(BaseUIElement target)
	{
		base.startAction(target);
		
		for (int i = 0; i < myActionList.Count; ++i)
		{
			BaseUIAction action = myActionList[i];
			action.startAction(target);
		}
	}
}
