/*
 * One configured AI event for a car: the constructor loads its AIEventConfig row by id and builds
 * one condition object for each condition code, paired by index with cdtvaluelist. IsEnough is
 * true only while every condition holds, and a condition that has died ends the event. Start
 * counts the run and applies the configured buff to this car. Update adds AppMain.DeltaTime until
 * endtime is passed and then calls End, which removes the buff and records the real time it
 * finished. A negative endtime means the event never times out.
 */
using ScriptProject.Config;
using UnityEngine;
using System.Collections.Generic;
using ScriptProject.Car;


namespace ScriptProject.AI
{
    public class AIEvent : AIEventBase
    {
        protected int id;
        protected float mMaxTime;
        protected float mTimer;
        protected int mEventCount;
        protected List<AIEventObject> mEvents = new List<AIEventObject>();
        protected int mBuffid = -1;
        /// <summary>
        /// The base constructor stores both cars first, which InitEventOject needs for the rank,
        /// distance and mileage conditions.
        /// </summary>
        public AIEvent(int _id, CarPlayer _carself, CarPlayerHumen _player) : base(_carself, _player)
        {
            id = _id;
            Config = AppMain.Get<ConfigManager>().Get<AIEventConfig>()[id];
            if (Config == null)
            {
                DLog.LogError("未能找到对应的配置.id = " + id);
                // Returning here leaves no conditions and zero timings.
                return;
            }
            mMaxTime = Config.endtime;
            Level = Config.level;
            mBuffid = Config.buffid;
            mEventCount = Config.cdtlist.Length;
            InitEventOject();
        }
        public AIEventConfig.ConfigData Config { get; protected set; }

        /// <summary>
        /// 权重
        /// </summary>
        public int Level { get; protected set; }

        /// <summary>
        /// 已开始的次数
        /// </summary>
        public int StartEventCount { get; protected set; }


        /// <summary>
        /// 上一次结束的时间
        /// </summary>
        public float EndTimer { get; protected set; }

        /// <summary>
        /// 是否已开始执行
        /// </summary>
        public bool IsStart { get; protected set; }

        public override bool IsEnough
        {
            get
            {
                // Conditions are checked in order and the loop stops at the first unmet one, so
                // only that one is tested for IsDead.
                if (IsDead) return false;
                for (int i = 0; i < mEvents.Count; i++)
                {
                    AIEventObject obj = mEvents[i];
                    if (!obj.IsEnough)
                    {
                        if (obj.IsDead)
                        {
                            End();
                            IsDead = true;
                        }
                        return false;
                    }
                }
                return true;
            }
        }

        public override bool IsDead { get; protected set; }

        protected void InitEventOject()
        {
            for (int i = 0; i < mEventCount; i++)
            {
                EventCondition type = (EventCondition)Config.cdtlist[i];
                AIEventObject obj = null;
                switch (type)
                {
                    case EventCondition.kcnt:
                        obj = new AIEventCount(type, Config.cdtvaluelist[i], this);
                        break;
                    case EventCondition.ktime:
                        obj = new AIEventCD(type, Config.cdtvaluelist[i], this);
                        break;
                    case EventCondition.kranklow:
                    case EventCondition.krankhight:
                        obj = new AIEventRank(type, Config.cdtvaluelist[i], mCarSelf, mPlayer);
                        break;
                    case EventCondition.kdislow:
                    case EventCondition.kdishight:
                        obj = new AIEventDistance(type, Config.cdtvaluelist[i], mCarSelf, mPlayer);
                        break;
                    case EventCondition.kileagelow:
                    case EventCondition.kileagehight:
                        obj = new AIEventIleage(type, Config.cdtvaluelist[i], mCarSelf, mPlayer);
                        break;
                    // Unknown condition codes create nothing and are skipped.
                    default:
                        break;
                }
                if (obj != null)
                    mEvents.Add(obj);
            }
        }

        public override void Dispose()
        {
            for (int i = 0; i < mEvents.Count; i++)
            {
                mEvents[i].Dispose();
            }
            mEvents.Clear();
            Config = null;
            base.Dispose();
        }

        /// <summary>
        /// 开始
        /// </summary>
        public void Start()
        {
            // The guard keeps a second Start from counting again or adding the buff twice.
            if (IsStart) return;
            StartEventCount++;
            IsStart = true;
            //另开buff
           mCarSelf.AddBuff(mBuffid, 0);
        }


        /// <summary>
        /// 结束
        /// </summary>
        public void End()
        {
            if (!IsStart) return;
            // Uses unscaled real time, unlike the timer in Update, which follows
            // AppMain.TimeScale.
            EndTimer = Time.realtimeSinceStartup;
            IsStart = false;
            // Resetting the timer makes each new Start time out after the full endtime.
            mTimer = 0;

            // 删除对应的BUFF
            mCarSelf.RemoveBuff(mBuffid);
        }


        public void Update()
        {
            if (!IsStart) return;
            if (mMaxTime < 0.0f) return;
            // With endtime 0.5 and DeltaTime 0.2, the timer reaches 0.2, 0.4, then 0.6, so End
            // runs on the third call.
            mTimer += AppMain.DeltaTime;
            if (mTimer > mMaxTime)
            {
                End();
            }
        }
    }


}
