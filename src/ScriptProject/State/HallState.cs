/*
 * Hall screen state: entry hides all UI, shows the hall prefab and marks loading finished
 * immediately.
 */
namespace ScriptProject.State
{
    public class HallState : StateBase
    {
        public HallState()
        {
        }

        public override void OnEnter()
        {
			//UI Manager.
			AppMain.Get<UIManager>().HideAll();
			AppMain.Get<UIManager>().Show("UIHall.prefab", true);
			LoadEnd();
		}

        public override void OnQuit()
        {
        }
    }
}
