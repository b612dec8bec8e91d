/*
 * Ordered list of arguments passed to a state, read back by index and type.
 */
using System.Collections.Generic;

namespace ScriptProject.State
{
	/// <summary>
	/// 状态数据
	/// </summary>
	public class StateData
	{
		List<object> objects;
		public StateData(params object[] _objects)
		{
			if (_objects != null)
			{
				objects = new List<object>();
				objects.AddRange(_objects);
			}
		}

		public void Add(object _data)
		{
			objects.Add(_data);
		}

		public T Get<T>(int _index)
		{
			// Out-of-range indexes give default(T), while a stored object of another type makes
			// the cast throw.
			if (objects == null || _index < 0 || _index >= objects.Count)
				return default(T);
			return (T)objects[_index];
		}
	}
}
