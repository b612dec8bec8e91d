/*
 * Wraps a BehaviourInterfaceBase and caches its transform and game object once at construction, so
 * subclasses can reach them without going through the parent.
 */
using UnityEngine;
using LitEngine.ScriptInterface;

public class BaseInterface : BaseObject 
{
	public BaseInterface(BehaviourInterfaceBase _parent) 
	{
		Parent = _parent;
		transform = Parent.transform;
		gameobject = transform.gameObject;
	}

	
	public Transform transform { get;private set; }

	public GameObject gameobject { get;private set; }

	public BehaviourInterfaceBase Parent { get; private set; }
}
