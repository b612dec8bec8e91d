/*
 * Base for game states: State follows the lifecycle from loading through loadend, normal and quit
 * to disposed, and stateData holds the arguments handed over on a change.
 */
namespace ScriptProject.State
{
	/// <summary>
	/// 状态基类
	/// </summary>
	public abstract class StateBase : BaseObject
	{
		public State_State State
		{
			get;
			protected set;
		}
		protected StateData stateData;

		public abstract void OnEnter();

		protected StateBase()
		{
		}

		protected virtual T GetData<T>(int _index)
		{
			// Without data every index reads as default(T), such as null or 0.
			if (stateData == null)
				return default(T);
			return stateData.Get<T>(_index);
		}

		public virtual void SetStateData(object[] _objects)
		{
			// A null or empty array keeps any earlier data.
			if (_objects == null || _objects.Length == 0)
				return;
			stateData = new StateData(_objects);
		}

		public virtual void LoadEnd()
		{
			State = State_State.kst_loadend;
		}
		public virtual void Run()
		{
			State = State_State.kst_normal;
		}
		public virtual void OnQuit()
		{
			State = State_State.kst_quit;
		}

		public override void Dispose()
		{
			State = State_State.kst_disposed;
			base.Dispose();
		}

		public virtual void Update()
		{
		}
	}
}
