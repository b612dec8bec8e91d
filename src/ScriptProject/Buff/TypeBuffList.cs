/*
 * Bucket of GroupBuffs that share a buff type and stack type, in which only the highest-level buff
 * applies its values.
 */
using ScriptProject.Car;
using System.Collections.Generic;

namespace ScriptProject.Buff
{ 
	public class TypeBuffList : BaseObject
	{
		public BuffStackType StackType { get; private set; }
		public List<GroupBuff> BuffList { get; private set; }
		
		private System.Comparison<GroupBuff> buffSortDelgate;
		
		public TypeBuffList(BuffStackType _stacktype)
		{
			buffSortDelgate = SortBuff;
			BuffList = new List<GroupBuff>();
			StackType = _stacktype;
		}
		
		public void Add(GroupBuff _buff)
		{
			BuffList.Add(_buff);
		}
		
		public void Remove(GroupBuff _buff)
		{
			BuffList.Remove(_buff);
		}
		
		public void RemoveAt(int _index)
		{
			BuffList.RemoveAt(_index);
		}
		
		/// <summary>
		/// 排序，第一个为有效buff
		/// </summary>
		public void Sort()
		{
			int _count = BuffList.Count;
			
			if (_count == 0)
			{
				return;
			}
			
			// List.Sort is unstable, so buffs of equal level may swap which one is shown.
			BuffList.Sort(buffSortDelgate);
			
			for (int i = 0; i < _count; i++)
			{
				// Showing the first buff and hiding the rest adds and subtracts their values
				// through SetEffectShow.
				BuffList[i].SetEffectShow(i == 0);
			}
		}
		
		private int SortBuff(GroupBuff a, GroupBuff b)
		{
			return -a.NowBuff.Level.CompareTo(b.NowBuff.Level);
		}
	}
}
