/*
 * Represents one buff level read from BuffConfig by id: its timer, stack count, effect object and
 * sound, and its contribution to the shared BuffValue. Values apply only while IntoEffect is true.
 * ChoseValue adds or subtracts value times StackCount for each configured value type, so any
 * StackCount change while in effect first removes the old total and then adds the new one. Effect
 * and audio resources load asynchronously, with the text "carid" in their names replaced by the
 * car id.
 */
using UnityEngine;
using LitEngine;
using ScriptProject.Car;
using ScriptProject.Config;
using UnityEngine.EventSystems;

namespace ScriptProject.Buff
{ 
	public class BuffData : BaseObject
	{
		
		public int Id { get; protected set; }
		public int Carid { get; protected set; }
		public bool IsDone { get; protected set; }
		public bool IntoEffect { get; protected set; }
		
		public BuffContainer.BuffValue ValueObject { get; protected set; }
		
		public Transform EffectRoot { get; protected set; }
		public GameObject Effectobject { get; protected set; }
        public AudioClip EffectSound { get; protected set; }

        public BuffConfig.ConfigData Buffcfg { get; protected set; }
		public BuffType BuffType { get; protected set; }
		public BuffStackType StackType { get; protected set; }
        public StackCountType CanStack { get; protected set; }
		public int Level { get; protected set; }
		public int StackMax { get; protected set; }
		public int StackCount { get; protected set; }

		/// <summary>
		/// Seconds accumulated from AppMain.DeltaTime; reset by Rest, AddStack and RemoveStack.
		/// </summary>
		protected float mTimer;
		/// <summary>
		/// Lifetime in seconds. A value of -1 makes Update return early, so the buff never expires
		/// on its own.
		/// </summary>
		protected float mMaxTime;
		
		protected float plusMaxTime;
		protected bool mIniteffect;

		protected CarPlayer OwnerCar;

        protected bool mMainPlayer = true;
		
		public BuffData(int _id, CarPlayer _car, int _carid, Transform _epoint, BuffContainer.BuffValue _valueobj, bool _main)
		{
			Id = _id;
			OwnerCar = _car;
			Carid = _carid;
			EffectRoot = _epoint;
            ValueObject = _valueobj;
            mMainPlayer = _main;

			Buffcfg = AppMain.Get<ConfigManager>().Get<BuffConfig>()[Id];
			mMaxTime = Buffcfg.time;
			BuffType = (BuffType)Buffcfg.type;
			StackType = (BuffStackType)Buffcfg.stacktype;
			CanStack = (StackCountType)Buffcfg.canstack;
			StackMax = Buffcfg.stackmax;
			Level = Buffcfg.level;
			StackCount = 1;

			IsDone = false;
			IntoEffect = false;

			InitEffect();
		}

        /// <summary>
        /// Withdraws this buff's values if it is still in effect, before base cleanup releases the
        /// loaded resources.
        /// </summary>
        public override void Dispose()
        {
            if (IntoEffect)
                ChoseValue(-1);

            base.Dispose();
        }

		protected void InitEffect()
		{
			if (mIniteffect)
			{
				return;
			}
			
            // An effect already under EffectRoot with this id as its name is reused and hidden.
            // Otherwise one is loaded and later instantiated under that name.
            Transform _fxobj = EffectRoot.Find(Id.ToString());
            if (_fxobj == null)
            {
                if (!string.IsNullOrEmpty(Buffcfg.buff_ect_res_name))
                {
                    string _key = Buffcfg.buff_ect_res_name.Replace("carid", Carid.ToString());
                    LoadAssetAsync(_key, _key, LoadCallBack);
                }
            }
            else
            {
                Effectobject = _fxobj.gameObject;
                Effectobject.SetActive(false);
            }

            // Sound is loaded only for the main player. Its callback key is the raw config name,
            // while the resource name has the car id filled in.
            if(mMainPlayer && !string.IsNullOrEmpty(Buffcfg.buff_audio_name))
            {
                LoadAssetAsync(Buffcfg.buff_audio_name, Buffcfg.buff_audio_name.Replace("carid", Carid.ToString()), LoadCallBack);
            }
			mIniteffect = true;
		}

        protected void LoadCallBack(string _key, object _res)
        {
            if (_res == null)
            {
                return;
            }

            // The callback tells the effect and the sound apart by key, so the effect key is
            // rebuilt the same way it was requested.
            string _effectkey = Buffcfg.buff_ect_res_name.Replace("carid", Carid.ToString());
            if (_effectkey.Equals(_key))
            {
                GameObject _effectobj = (GameObject)GameObject.Instantiate((UnityEngine.Object)_res);
                _effectobj.transform.SetParent(EffectRoot, false);
                _effectobj.name = Id.ToString();
                Effectobject = _effectobj;
                // Loading can finish after SetEffectShow has run, so the new object takes the
                // current IntoEffect state.
                Effectobject.SetActive(IntoEffect);
            }
            else if(Buffcfg.buff_audio_name.Equals(_key))
            {
                EffectSound = (AudioClip)_res;
                PlayAudio();
            }
        }

		public void Update()
		{
			if (IsDone || mMaxTime == -1f)
			{
				return;
			}
			
			mTimer += AppMain.DeltaTime;
			// For example, with a time of 5 and three stacks, one stack is lost at about 5 s and
			// another at about 10 s, each loss restarting the timer, and the buff ends at about 15
			// s.
			if (mTimer > mMaxTime)
			{
				if (StackCount <= 1)
				{
					//时间到删除
					EndBuff();
				}
				else
				{
					RemoveStack();
				}
			}
		}

		public void EndBuff()
		{
			IsDone = true;
		}

		public void Rest()
		{
			mTimer = 0;
			StackCount = 1;
			IsDone = false;
		}

		public void SetPlusMaxTime(float _plusMaxTime)
		{
			plusMaxTime = _plusMaxTime;
			// Always recomputed from the config time, so repeated calls replace the extra time
			// rather than add it up.
			mMaxTime = plusMaxTime + Buffcfg.time;
		}

		public void SetEffectShow(bool _show)
		{
			// Calls with the same state return early, so values are never applied or removed
			// twice.
			if (IntoEffect == _show)
			{
				return;
			}

			IntoEffect = _show;

			ChoseValue(_show ? 1:-1);

			if (Effectobject != null && Effectobject.activeInHierarchy != _show)
			{
				Effectobject.SetActive(_show);
			}

            PlayAudio();
		}

        public void PlayAudio()
        {
            if (!IntoEffect)
            {
                return;
            }
            if (EffectSound != null)
            {
                PlayAudioManager.PlaySound(EffectSound);
            }
        }

		public void AddStack()
		{
			// The duration is refreshed even when StackMax has been reached; a StackMax of -1
			// means no limit.
			mTimer = 0;
			if (StackMax != -1 && StackCount >= StackMax)
			{
				return;
			}


			// For example, a value of 5 at 2 stacks in effect: subtract 10, go to 3 stacks, add
			// 15, for a net change of +5.
			if (IntoEffect)
			{
				ChoseValue(-1);
				StackCount++;
				ChoseValue(1);
			}
			else
			{
				StackCount++;
			}
			
		}

		public void RemoveStack()
		{
			// The last stack is never removed here; the buff is marked done instead.
			if (StackCount == 1)
			{
				IsDone = true;
				return;
			}

			if (IntoEffect)
			{
				ChoseValue(-1);
				StackCount--;
				ChoseValue(1);
			}
			else
			{
				StackCount--;
			}
			mTimer = 0;
		}
		
		protected void ChoseValue(int _sign)
		{
			// For example, sign -1, StackCount 3 and a config value of 2 change the field by -6.
			_sign *= StackCount;
			for (int i = 0,j = Buffcfg.valuetypes.Length; i < j; i++)
			{
				ChangeTypeValue((BuffValueType)Buffcfg.valuetypes[i], _sign*Buffcfg.values[i]);
			}
		}
		
		protected void ChangeTypeValue(BuffValueType _type, float _value)
		{
			switch (_type)
			{
				case BuffValueType.kValue_maxsp:
				ValueObject.maxsp += _value;
				break;
				case BuffValueType.kValue_addsp:
				ValueObject.addsp += _value;
				break;
				case BuffValueType.kValue_fieldview:
				ValueObject.fieldview += _value;
				break;
				case BuffValueType.kValue_height:
				ValueObject.height += _value;
				break;
                case BuffValueType.kValue_maxangle:
                    ValueObject.maxagl += _value;
                    break;
			}
		}
	}
}
