/*
 * Groups the BuffData levels of one buff id: the base level plus one level per id in the config's
 * leveluplist. NowBuff points at the level given by NowLevel. Depending on the base config's
 * canstack setting, repeated adds either raise the level or add a stack, and removals lower it the
 * same way. Only NowBuff is ticked and IsDone follows it, while whether NowBuff shows its effect
 * is decided by the owning TypeBuffList's sort.
 */
using ScriptProject.Car;
using ScriptProject.Config;
using UnityEngine;
using System.Collections.Generic;

namespace ScriptProject.Buff
{ 
	public class GroupBuff : BaseObject
	{
		
		public BuffData NowBuff { get; protected set; }
		public int Id { get; protected set; }
		public bool IsDone { get; protected set; }
		public TypeBuffList OwnerList { get; set; }
        public int NowLevel { get; protected set; }

		/// <summary>
		/// Index 0 is the base level; index n is level n.
		/// </summary>
		protected List<BuffData> mList = new List<BuffData>(); 
		
		protected int mMaxLevel;
		protected StackCountType mCanStack;
		protected int mStackMax;

		protected CarPlayer OwnerCar;

        protected bool mMainPlayer = true;
		
		public GroupBuff(int _id, CarPlayer _car, int _carid, Transform _epoint, BuffContainer.BuffValue _valueobj, bool _main)
		{
			Id = _id;
			OwnerCar = _car;
            mMainPlayer = _main;
			NowBuff = new BuffData(_id, OwnerCar, _carid, _epoint, _valueobj, mMainPlayer);
			mList.Add(NowBuff);
			
			mCanStack = NowBuff.CanStack;
			mStackMax = NowBuff.Buffcfg.stackmax;
			
			
			if (NowBuff.Buffcfg.leveluplist != null)
			{
				mMaxLevel = NowBuff.Buffcfg.leveluplist.Length;
				for (int i = 0; i < mMaxLevel; i++)
				{
					mList.Add(new BuffData(NowBuff.Buffcfg.leveluplist[i], OwnerCar, _carid, _epoint, _valueobj, mMainPlayer));
				}
			}
			// Highest valid index. For example, two level-up ids give three entries and a maximum
			// level of 2.
			mMaxLevel = mList.Count - 1;
		}

		public override void Dispose()
		{
			for (int i = mList.Count -1; i >= 0; i--)
			{
				mList[i].Dispose();
			}
			mList.Clear();
		}

		public void Update()
		{
			if (IsDone)
			{
				return;
			}
			NowBuff.Update();

			IsDone = NowBuff.IsDone;
			
			if (IsDone)
			{
				//buff消失
				EndBuff();
				return;
			}
		}

		public void SetEffectShow(bool _show)
		{
			NowBuff.SetEffectShow(_show);
		}

		/// <summary>
		/// Used when a cached group is revived: it goes back to the base level, hidden, with its
		/// timer and stacks reset.
		/// </summary>
		public void Rest()
		{
            NowLevel = 0;
			NowBuff.SetEffectShow(false);
			NowBuff = mList[0];
			NowBuff.Rest();
			
			IsDone = false;
		}

        protected void EndBuff()
        {
            NowLevel = 0;
            IsDone = true;
        }

		public void SetPlusMaxTime(float _plusMaxTime)
		{
			for (int i = 0; i < mMaxLevel; i++)
			{
				mList[i].SetPlusMaxTime(_plusMaxTime);
			}
		}

		public void StackUp()
		{
			switch (mCanStack)
			{
				case StackCountType.klevelup:
                    //加层数 等级
                    LevelUp();
				break;
				case StackCountType.kstackcount:
                    AddStack();
				break;
			}
			
		}

        private void LevelUp()
        {
            // At the top level, a further add only replays the sound and restarts the timer and
            // stacks.
            if (NowLevel >= mMaxLevel)
            {
                //重置时间
                NowBuff.PlayAudio();
                NowBuff.Rest();
            }
            else
            {
                //高级的buff升级
                ++NowLevel;
                // The old level is hidden so its values are withdrawn. The new level stays hidden
                // until the caller re-sorts the bucket.
                NowBuff.SetEffectShow(false);
                NowBuff = mList[NowLevel];
                //静置当前效果
                NowBuff.Rest();
                NowBuff.SetEffectShow(false);
            }
        }

        private void AddStack()
        {
            NowBuff.AddStack();
        }
		
		public void StackDown()
		{
			switch (mCanStack)
			{
				case StackCountType.klevelup:
                    //降层数 等级
					LevelDown();
				break;
				case StackCountType.kstackcount:
					RemoveStack();
				break;
			}
		}

        private void LevelDown()
        {
            // Lowering below the base level ends the group.
            if (NowLevel == 0)
            {
                IsDone = true;
            }
            else
            {
                --NowLevel;
                NowBuff.SetEffectShow(false);
                NowBuff = mList[NowLevel];
                //静置当前效果
                NowBuff.Rest();
                NowBuff.SetEffectShow(false);
            }
        }

        private void RemoveStack()
        {
            // A single stack is not removed; instead the group ends, so BuffContainer removes it.
            if (NowBuff.StackCount > 1)
            {
                NowBuff.RemoveStack();
            }
            else
            {
                IsDone = true;
            }
        }
    }
}
