/*
 * Sets up the human-controlled racer with a drivable controller, collision script, status UI and
 * follow camera. The constructor takes the given car id or, when it is -1, the player's saved car,
 * then loads that car's run config and talents and calls Init with the player's id. CreatPlayer
 * builds the controller from GetData, wires the other components, calls Rest and then adds talent
 * bonuses. ChoseValue also feeds buff values to the camera, and UseNitrogen counts uses by the
 * level the nitrogen buff reaches.
 */
using UnityEngine;
using System.Collections.Generic;
using ScriptProject.Player;
using ScriptProject.Config;
using ScriptProject.Buff;
using ScriptProject.Talent;
using ScriptProject.Module;
using LitEngine.ScriptInterface;
using LitEngine;

namespace ScriptProject.Car
{
    /// <summary>
    /// 真实玩家
    /// </summary>
    public class CarPlayerHumen : CarPlayer
    {
        /// <summary>
        /// Size of N2OCount: buff levels 0, 1 and 2 are counted, higher levels are not.
        /// </summary>
        private const int N2OMaxCount = 3;
        public CarPlayerHumen(int _pos, GameMapBaseModule _map, int _carId = -1)
        {

            // -1 means "use the player's saved car".
            CarId = _carId == -1 ? PlayerData.Player.Carid : _carId;
            mKeystring = "Player";
            Carruningcfg = AppMain.Get<ConfigManager>().Get<CarRuningConfig>()[CarId];
            CarTalentCfg = new CarTalent(CarId);
            Init(PlayerData.Player.Playerid, CarId, _pos, _map);
            // Replaces the base default nitrogen buff id with the car's configured one.
            N2OId = Carruningcfg.nitrogenid;
            N2OCount = new int[N2OMaxCount];
        }



        public CarRuningConfig.ConfigData Carruningcfg { get; protected set; }
        public CarControl PlayerCtl { get { return (CarControl)Carctl; } }

        /// <summary>
        /// 汽车跟随的摄像机
        /// </summary>
        public CarCamera CarCam { get; protected set; }

        /// <summary>
        /// 车碰撞回调控制
        /// </summary>
        public ScriptCarControl PlayerSCTL { get; protected set; }

        /// <summary>
        /// 玩家状态文本UI更新
        /// </summary>
        public CarMessageUpdate PlayerMsgUpdt { get; protected set; }

        public CarTalent CarTalentCfg { get; protected set; }

        /// <summary>
        /// 氮气使用次数统计
        /// </summary>
        public int[] N2OCount { get; protected set; }

        /// <summary>
        /// 玩家收集到的道具数
        /// </summary>
        public int GotItemCount { get; set; }
        public override void CreatPlayer()
        {
            if (!LoadPrefab())
            {
                return;
            }

            //构建基础物理信息
            CarControl ctl = MeshObject.gameObject.AddComponent<CarControl>();
            _carctl = ctl;
            ctl.InitCML(Mapdata.Map.Waypoint);
            // SetData receives a fresh CarData built from the run config by GetData.
            ctl.SetData(GetData());
            ctl.MaxCircleNum = Mapdata.Map.Mapcfg.maxcircle;
            ctl.Rig.mass = Carruningcfg.mass;
            ctl.Rig.maxAngularVelocity = Carruningcfg.maxav;
            Renderer body = MeshObject.Find("body").GetComponent<Renderer>();
            // Re-enables shadows on the body only, after LoadPrefab turned them off for every
            // renderer.
            body.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            body.receiveShadows = true;
            //碰撞回调
            ctl.Script_Iterface = PhysicsBody.gameObject.AddComponent<ScriptInterfaceCollision>();
            // The script is created from its type name string; the cast below needs that instance
            // to be a ScriptCarControl.
            ctl.Script_Iterface.InitScript("ScriptProject.Car.ScriptCarControl");
            PlayerSCTL = (ScriptCarControl)ctl.Script_Iterface.ScriptObject;
            // The collision script gets references back to this player and its controller, used
            // for buff removal and forwarding hits.
            PlayerSCTL.mPlayer = this;
            PlayerSCTL.mCtl = ctl;

            //构建更新文本
            PlayerMsgUpdt = MeshObject.gameObject.AddComponent<CarMessageUpdate>();
            PlayerMsgUpdt.mCarctl = ctl;
            PlayerMsgUpdt.mMaxcircle = Mapdata.Map.Mapcfg.maxcircle;

            //构建玩家视角
            GameObject camera = new GameObject("CarCamera");
            Camera cam = camera.AddComponent<Camera>();
            cam.farClipPlane = 350;
            cam.allowMSAA = false;
            // Renders every layer except layer 5.
            cam.cullingMask = ~(1 << 5);

            // CarCam must exist before Rest, because Rest calls ChoseValue, which uses CarCam.
            CarCam = camera.AddComponent<CarCamera>();
            CarCam.SetPlayer(ctl, CarCameraSpace.CamerFollowType.kfollownormal);


            SetCarLayer(gameObject.transform);

            Rest();
            // Talent bonuses are added with +=, so they are applied once here after Rest rather
            // than inside Rest.
            CalculationTalent();
        }

        /// <summary>
        /// 重置状态，退出重赛用
        /// </summary>
        public override void Rest()
        {
            base.Rest();
            GotItemCount = 0;
            // PlayerMsgUpdt is set only in CreatPlayer, so this override needs CreatPlayer to have
            // built it.
            PlayerMsgUpdt.Rest();
        }

        /// <summary>
        /// 添加车辆检测碰撞player--car
        /// </summary>
        public void AddCarList(List<CarPlayer> _carlist)
        {
            int max = _carlist.Count;
            for (int i = 0; i < max; i++)
            {
                // This player's own entry is skipped so the car is not listed among the other cars
                // it collides with.
                if (Equals(_carlist[i]))
                {
                    continue;
                }
                PlayerCtl.OtherCars.Add(_carlist[i].Carctl);
            }
            // The player count shown includes this player, as the full list length is used.
            PlayerMsgUpdt.mPlayerCount = _carlist.Count;
        }
        /// <summary>
        /// 获取车辆数据
        /// </summary>
        private CarSpace.CarData GetData()
        {
            CarSpace.CarData data = new CarSpace.CarData();
            data.mId = Carruningcfg.id;
            data.mMaxGearNumber = Carruningcfg.max_g_num;
            int length = Carruningcfg.g_sp.Length;
            // Gear speeds are copied element by element into a new array, so the controller's data
            // does not share the config array.
            data.mGearSpeeds = new float[length];
            for (int i = 0; i < length; i++)
            {
                data.mGearSpeeds[i] = Carruningcfg.g_sp[i];
            }

            length = Carruningcfg.add_sp.Length;
            data.mAddSpeeds = new float[length];
            for (int i = 0; i < length; i++)
            {
                data.mAddSpeeds[i] = Carruningcfg.add_sp[i];
            }
            data.mMaxSpeed = Carruningcfg.max_sp;
            data.mRotLoseSpeedPart = Carruningcfg.rot_l_sp_p;
            data.mMaxAngle = Carruningcfg.max_a;
            data.mSteerSpeed = Carruningcfg.sr_sp;
            data.mSteerRestSpeed = Carruningcfg.sr_rst_sp;
            data.mHightSpeedMaxAngle = Carruningcfg.h_sp_max_a;
            data.mHightSpeedStartPart = Carruningcfg.h_sp_st_p;
            data.mShiftAngleStartTime = Carruningcfg.sf_a_st_t;
            data.mShiftToMaxAngleTime = Carruningcfg.sf_max_a_t;
            data.mShiftMiniSpeed = Carruningcfg.sf_min_sp;
            data.mShiftMaxAngle = Carruningcfg.sf_max_a;
            data.mShiftMaxAngleOfSpeedToForward = Carruningcfg.sf_max_a_stof;
            data.mForwarAnglePartOfShift = Carruningcfg.sf_l_sp_a_p;
            data.mAutoShiftAngle = Carruningcfg.sf_auto_rst_a;
            data.mShiftSteerRestSpeed = Carruningcfg.sf_sr_rst_sp;
            data.mReShiftGoodTimeMin = Carruningcfg.sf_re_gd_t_min;
            data.mReShiftGoodTimeMax = Carruningcfg.sf_re_gd_t_max;
            data.mTurnLength = Carruningcfg.turn_pos;
            data.mPowera = Carruningcfg.power_a;
            data.mPowerair = Carruningcfg.powerair;
            return data;
        }

        /// <summary>
        /// 加载天赋加成
        /// </summary>
        protected void CalculationTalent()
        {
            var property = CarTalentCfg.carPropertie;
            if (property == null)
            {
                return;
            }
            // Talent values are copied out of the dictionary into a list before iterating.
            List<CarTalentData> talents = new List<CarTalentData>(property.talentList.Values);
            int max = talents.Count;
            for (int i = 0; i < max; i++)
            {
                CarTalentData data = talents[i];
                switch (data.type)
                {
                    case TalentType.kMaxSpeed: _carctl.mTalentAddMaxsp += data.value; break;
                    case TalentType.kGetPower: _carctl.mTalentPowera += data.value; break;
                    // This is assigned rather than added: base nitrogen time plus the talent
                    // value, e.g. 3 + 1.5 = 4.5; with several such talents the last one wins, and
                    // with none N2OPlusTime stays 0.
                    case TalentType.kN2OTime: N2OPlusTime = Carruningcfg.nitrogentime + data.value; break;
                    case TalentType.kAddSpeed: _carctl.mTalentAddsp += data.value; break;
                    case TalentType.kMaxAngle: _carctl.mTalentMaxAngle += data.value; break;
                }
            }
        }

        /// <summary>
        /// 改变数值
        /// </summary>
        public override void ChoseValue()
        {
            // Camera view and height buffs are applied first, then the base pushes the speed and
            // angle values to the controller.
            CarCam.SetViewBuff(Buffctr.ValueObject.fieldview);
            CarCam.SetHeightBuff(Buffctr.ValueObject.height);
            base.ChoseValue();
        }



        /// <summary>
        /// 玩家比赛结束，如果还要花时间监听可以使用
        /// </summary>
        protected override void GameOver()
        {
            base.GameOver();
        }

        /// <summary>
        /// 使用氮气储存
        /// </summary>
        public bool UsePower()
        {
            bool isPower = PlayerCtl.UsePower();
            if (isPower)
            {
                // The power bar is refreshed only when stored power was actually used.
                PlayerMsgUpdt.UpdatePowerBar();
            }
            return isPower;
        }

        public override void Dispose()
        {

            // The camera is a separate root object, not a child of the car, so it is destroyed
            // here explicitly.
            GameObject.Destroy(CarCam.gameObject);
            base.Dispose();
        }

        public override void UseNitrogen()
        {
            var buff = AddBuff(N2OId, N2OPlusTime);
            // The buff's level after adding is the count index; for example a buff reaching level
            // 1 increments N2OCount[1], and level 3 or more is not counted.
            if (buff.NowLevel < N2OMaxCount)
            {
                N2OCount[buff.NowLevel]++;
            }
        }
    }
}
