/*
 * Base for scripts driven by object events that act on a target player. SetTargetPlayer stores the
 * player and its control; newTarget must not be null, because its PlayerCtl is read. The play and
 * stop hooks do nothing until they are overridden.
 */
using LitEngine.ScriptInterface;
using LitEngine;
using ScriptProject.Task;
using ScriptProject.Car;
using ScriptProject.Module;

public class EventCallScript : BaseInterface
{
	
	protected CarPlayerHumen TargetPlayer;
	protected CarControl CarCtl;

	public EventCallScript(BehaviourInterfaceBase _parent) : base(_parent) 
	{
		
	}
	
	public virtual void SetTargetPlayer(CarPlayerHumen newTarget)
	{
		TargetPlayer = newTarget;
		CarCtl = TargetPlayer.PlayerCtl;
	}

	protected virtual void ObjectEventCallScriptPlay(string _strs)
	{
		
	}

	protected virtual void ObjectEventCallScriptStop(string _strs)
	{
		
	}
}
