/*
 * Quest manager whose Init only passes on the base manager's initialization result.
 */
using ScriptProject;


public class QuestManager : BaseManager
{
	public override bool Init()
	{
		if (!base.Init())
		{
			return false;
		}

		return true;
	}
}
