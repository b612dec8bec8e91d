/*
 * Maps each BuffStackType to its TypeBuffList within one buff type.
 */
using ScriptProject.Car;
using System.Collections.Generic;

namespace ScriptProject.Buff
{ 
	public class StackTypeBuffList 
	{
		/// <summary>
		/// Public, so callers can also edit entries directly.
		/// </summary>
		public Dictionary<BuffStackType,TypeBuffList> buffDic = new Dictionary<BuffStackType, TypeBuffList>();

		//构造
		public StackTypeBuffList()
		{
			
		}
		
		/// <summary>
		/// Reading a missing key returns null. Assigning null removes the key, and assigning a list
		/// adds it or replaces the existing one.
		/// </summary>
		public TypeBuffList this[BuffStackType _stackType]
		{
			get
			{
				if (!buffDic.ContainsKey(_stackType))
				{
					return null;
				}
				
				return buffDic[_stackType];
			}
			set
			{
				bool _incontainer = buffDic.ContainsKey(_stackType);
				
				if (!_incontainer && value != null)
				{
					buffDic.Add(_stackType, value);
				}
				else if (value != null && _incontainer)
				{
					buffDic[_stackType] = value;
				}
				else if (value == null && _incontainer)
				{
					buffDic.Remove(_stackType);
				}
			}
		}
		
		/// <summary>
		/// Keeps the existing list when the key is already present.
		/// </summary>
		public void Add(BuffStackType _key, TypeBuffList _buffList)
		{
			if (buffDic.ContainsKey(_key))
			{
				return;
			}
			
			buffDic.Add(_key, _buffList);
		}
		
		public bool ContainsKey(BuffStackType _key)
		{
			return buffDic.ContainsKey(_key);
		}
	}
};
