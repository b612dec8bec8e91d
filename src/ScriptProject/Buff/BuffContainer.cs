/*
 * Holds a car's active buffs and keeps their combined values in one shared BuffValue. Each buff id
 * maps to a GroupBuff that is kept in a flat list and a dictionary, and also in a TypeBuffList
 * bucket chosen by buff type and then stack type. After any add, stack change or removal, that
 * bucket is re-sorted so only its top entry applies its values, and then the car's ChoseValue is
 * called. Removed GroupBuffs go into a cache keyed by id and are reset and reused when the same id
 * is added again.
 */
using System.Collections.Generic;
using ScriptProject.Car;
using ScriptProject.Config;
using UnityEngine;

namespace ScriptProject.Buff
{
    public class BuffContainer : BaseObject 
	{
        public bool mMainPlayer = true;
		protected CarPlayer mCar;
		
       	/// <summary>
       	/// Mirrors mBuffList.Count; the reverse loops use it as their starting index.
       	/// </summary>
       	private int mBuffCount;
		//总列表
		private List<GroupBuff> mBuffList;
		//总字典
		private Dictionary<int,GroupBuff> mBuffDic;
		//按类型列表
		private Dictionary<BuffType, StackTypeBuffList> mBuffListByType;
		/// <summary>
		/// Buffs taken out of play, kept together with their bucket so that a re-add skips
		/// construction and loading.
		/// </summary>
		private Dictionary<int,GroupBuff> mBuffCache;
		
		//buff的参数值
        public class BuffValue
        {
            /// <summary>
            /// Running totals written by every BuffData that is in effect: values are added when a
            /// buff is shown and subtracted when it is hidden.
            /// </summary>
            public float maxsp;
            public float addsp;
            public float maxagl;

            public float fieldview;
            public float height;
        }

        /// <summary>
        /// buff的参数值
        /// </summary>
        public BuffValue ValueObject { get; protected set; }
        
		public BuffContainer(CarPlayer _car)
		{
			mCar = _car;
			mBuffCache = new Dictionary<int, GroupBuff>();
			mBuffList = new List<GroupBuff>();
			mBuffDic = new Dictionary<int, GroupBuff>();
			mBuffListByType = new Dictionary<BuffType, StackTypeBuffList>();
			
			ValueObject = new BuffValue();
		}

		public override void Dispose()
		{
			for (int i = mBuffCount - 1; i >= 0 ; i--)
			{
				mBuffList[i].Dispose();
			}
			mBuffCount = 0;
			mBuffList.Clear();
			mBuffListByType.Clear();
			mBuffDic.Clear();
			
			List<GroupBuff> _cache = new List<GroupBuff>(mBuffCache.Values);
			for (int i = _cache.Count -1; i >= 0 ; i--)
			{
				_cache[i].Dispose();
			}
			mBuffCache.Clear();
		}
		
		public void Update()
		{
			if (mBuffCount == 0)
			{
				return;
			}
			
			// Reverse iteration lets Remove drop the current entry without skipping any others.
			for (int i = mBuffCount - 1; i >= 0 ; i--)
			{
				mBuffList[i].Update();
				if (mBuffList[i].IsDone)
				{
					//buff消失
					Remove(mBuffList[i].Id);
				}
			}
		}

        /// <summary>
        /// 清除掉所有buff
        /// </summary>
        public void ClearAllBuff()
        {
            for (int i = mBuffCount - 1; i >= 0; i--)
            {
                Remove(mBuffList[i].Id);
            }
        }
		
		public GroupBuff GetBuff(int _id)
		{
			if (!mBuffDic.ContainsKey(_id))
			{
				return null;
			}
			
			return mBuffDic[_id];
		}
		
		public GroupBuff Add(int _id, float _plusMaxTime)
		{
			// An id of -1 means no buff and is ignored.
			if (_id == -1)
			{
				return null;
			}
			
			GroupBuff _buffobj = null;
			
			if (!mBuffDic.ContainsKey(_id))
			{
				//总列表中没有buff，新加buff
				_buffobj = AddAllList(_id);
			}
			else
			{
				//总列表中已存在
				_buffobj =  mBuffDic[_id];
				// Adding an id that is already active stacks it or levels it up instead of adding
				// a second entry.
				_buffobj.StackUp();
			}
			_buffobj.SetPlusMaxTime(_plusMaxTime);
			// Re-sorting decides which buff in the bucket is shown; only the first one gets its
			// values applied.
			_buffobj.OwnerList.Sort();
			mCar.ChoseValue();

			return _buffobj;
		}

        public void RemoveStack(int _id)
        {
            if (_id == -1)
            {
                return;
            }

            if (mBuffDic.ContainsKey(_id))
            {
                GroupBuff _buffobj = mBuffDic[_id];
                _buffobj.StackDown();
                if (_buffobj.IsDone)
                {
                    Remove(_id);
                }
                else
                {
                    _buffobj.OwnerList.Sort();
                    mCar.ChoseValue();
                }
            }
        }
		
		public void Remove(int _id)
		{
			if (_id == -1)
			{
				return;
			}
			
			if (!mBuffDic.ContainsKey(_id))
			{
				return ;
			}
			
			GroupBuff _buffobj = RemoveInAllList(_id);
			
            // Hiding the effect subtracts this buff's values. The bucket no longer contains this
            // buff when it is re-sorted, so the next highest buff takes effect.
            _buffobj.SetEffectShow(false);
			_buffobj.OwnerList.Sort();
			mCar.ChoseValue();
			mBuffCache.Add(_buffobj.Id,_buffobj);
		}
		
		protected GroupBuff AddAllList(int _id)
		{
			GroupBuff _buffobj = null;
			
			if (!mBuffCache.ContainsKey(_id))
			{
				// New buffs are bucketed by their base BuffData's type and stack type, and any
				// missing buckets are created along the way.
				_buffobj = new GroupBuff(_id, mCar, mCar.CarId, mCar.EffectRoot, ValueObject, mMainPlayer);
				
				//查询该类型的列表容器
				BuffType _type = _buffobj.NowBuff.BuffType;
				if (!mBuffListByType.ContainsKey(_type))
				{
					mBuffListByType.Add(_type, new StackTypeBuffList());
				}
				
				//查询该叠加方式的列表容器
				BuffStackType _stacktype = _buffobj.NowBuff.StackType;
				if (! mBuffListByType[_type].ContainsKey(_stacktype))
				{
					mBuffListByType[_type].Add(_stacktype, new TypeBuffList(_stacktype));
				}

				_buffobj.OwnerList = mBuffListByType[_type][_stacktype];
			}
			else
			{
				_buffobj = mBuffCache[_id];
				_buffobj.Rest();
				mBuffCache.Remove(_id);
			}
			
			_buffobj.OwnerList.Add(_buffobj);
			mBuffDic.Add(_buffobj.Id, _buffobj);
			mBuffList.Add(_buffobj);
			mBuffCount++;
			
			return _buffobj;
		}

		protected GroupBuff RemoveInAllList(int _id)
		{
			GroupBuff _buff = mBuffDic[_id];
			
			mBuffDic.Remove(_id);
			mBuffList.Remove(_buff);
			_buff.OwnerList.Remove(_buff);
			mBuffCount--;
			return _buff;
		}
    }
}
