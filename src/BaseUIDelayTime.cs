/*
 * An action that does nothing but let its duration pass, for example between the steps of a
 * sequence.
 */
using UnityEngine;

public class BaseUIDelayTime : BaseUIAction
{
    public BaseUIDelayTime ()
	{	
	}
}
