/*
 * Base for managers: Init succeeds only on the first call, and Update does nothing until it is
 * overridden.
 */
using UnityEngine;

public abstract class BaseManager : BaseObject 
{
	private bool inited = false;
	
	public BaseManager()
	{
        
	}
	
	public virtual bool Init()
	{
		if (inited)
		{
			return false;
		}
		
		inited = true;
		
		return true;
	}

	public virtual void Update()
	{

	}
}
