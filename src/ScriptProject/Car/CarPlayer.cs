/*
 * Abstract base for one racer, human or AI, holding its ids, start slot, map module, buff
 * container and Unity objects. A subclass constructor calls Init; its CreatPlayer loads the prefab
 * through LoadPrefab, stores a controller in _carctl and then calls Rest, which needs both. Update
 * ticks the buffs and, the first time the controller reports enough laps, calls GameOver and tells
 * the map module. Run records the real start time and GameOver turns the controller's EndTime into
 * UseTime.
 */
using UnityEngine;
using System.Collections.Generic;
using ScriptProject.Buff;
using ScriptProject.Module;
using ScriptProject.Config;
using LitEngine.ScriptInterface;

namespace ScriptProject.Car
{
    /// <summary>
    /// 车玩家的基类
    /// </summary>
    public abstract class CarPlayer : BaseObject
    {
        /// <summary>
        /// The {0} placeholder is filled with the car id, so car id 12 gives "p_car_12.prefab".
        /// </summary>
        public const string cCarName = "p_car_{0}.prefab";
        public BuffContainer Buffctr { get; protected set; }
        public int Playerid { get; protected set; }
        public int CarId { get; protected set; }
        public int PlayerPos { get; protected set; }
        public GameObject gameObject { get; protected set; }
        public Transform MeshObject { get; protected set; }
        public Transform PhysicsBody { get; protected set; }
        public Transform EffectRoot { get; protected set; }
        /// <summary>
        /// 玩家是否已经跑完比赛
        /// </summary>
        public bool IsFinished { get; protected set; }

        public int MaxCircleNumber { get; set; }

        /// <summary>
        /// 统计完成比赛所用的总时间
        /// </summary>
        public float UseTime { get; protected set; }

        public CarBase Carctl { get { return _carctl; } }

        /// <summary>
        /// 地图数据的副本
        /// </summary>
        public GameMapBaseModule Mapdata { get; protected set; }

        /// <summary>
        /// Buff id applied by UseNitrogen; 1 unless a subclass assigns another.
        /// </summary>
        protected int N2OId = 1;
        protected string mKeystring;
        protected CarBase _carctl;
        protected float N2OPlusTime;

        /// <summary>
        /// Real time captured by Run; reset to 0 by Rest.
        /// </summary>
        private float mStartTime;

        protected CarPlayer() { }
        public abstract void CreatPlayer();

        /// <summary>
        /// 获取车辆prefab名称
        /// </summary>
        public static string GetCarPfbName(int _carid)
        {
            return string.Format(cCarName, _carid);
        }

        /// <summary>
        /// 初始化玩家
        /// </summary>
        public void Init(int _playerid, int _carid, int _pos, GameMapBaseModule _map)
        {
            Playerid = _playerid;
            CarId = _carid;
            PlayerPos = _pos;
            Mapdata = _map;
            // Buffctr exists only after Init, and Rest, Update and Dispose all use it, so Init
            // must run first.
            Buffctr = new BuffContainer(this);
        }

        public override void Dispose()
        {
            Buffctr.Dispose();
            GameObject.Destroy(gameObject);
            base.Dispose();
        }
        /// <summary>
        /// 加载车辆prefab
        /// </summary>
        protected bool LoadPrefab()
        {
            // A prefab already loaded makes this return false, so a second CreatPlayer call
            // returns early and builds nothing.
            if (gameObject != null)
            {
                return false;
            }

            var asset = LoadAsset(GetCarPfbName(CarId));
            if (asset == null)
            {
                return false;
            }
            gameObject = (GameObject)GameObject.Instantiate(asset);
            if (gameObject == null)
            {
                return false;
            }
            // Object name is the subclass key plus the player id, for example "AI-3".
            gameObject.name = mKeystring + "-" + Playerid;

            MeshObject = gameObject.transform.Find("Meshes");
            PhysicsBody = gameObject.transform.Find("Body-Physics");
            // The "car" tag is what the collision callback checks to choose between the car-hit
            // and wall-hit sounds.
            PhysicsBody.tag = "car";

            //加载各种效果容器节点
            EffectRoot = new GameObject("EffectRoot").transform;
            // Parented without keeping world position, then snapped to the mesh's pose so effects
            // start at the car.
            EffectRoot.SetParent(MeshObject, false);
            EffectRoot.position = MeshObject.position;
            EffectRoot.rotation = MeshObject.rotation;

            //设置初始位置
            MapPoint point = Mapdata.Map.Startpoint[PlayerPos];
            // The whole root is placed on the start point here; Rest later moves only PhysicsBody.
            gameObject.transform.position = point.position;
            gameObject.transform.rotation = point.rotation;

            //去掉阴影影响
            Renderer[] normalRenderers = gameObject.GetComponentsInChildren<Renderer>();

            // Every renderer loses shadows here; subclasses re-enable them on the "body" renderer
            // afterwards.
            for (int i = 0, max = normalRenderers.Length; i < max; i++)
            {
                normalRenderers[i].motionVectorGenerationMode = MotionVectorGenerationMode.Camera;
                normalRenderers[i].receiveShadows = false;
                normalRenderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
            return true;
        }

        /// <summary>
        /// 重置基础状态
        /// </summary>
        public virtual void Rest()
        {
            // Start slot PlayerPos indexes the map's start points, so it must be within that list.
            MapPoint point = Mapdata.Map.Startpoint[PlayerPos];
            PhysicsBody.position = point.position;
            PhysicsBody.rotation = point.rotation;

            mStartTime = 0;
            UseTime = 0;
            IsFinished = false;
            Buffctr.ClearAllBuff();
            // After the buffs are cleared, ChoseValue pushes the container's current values to the
            // controller.
            ChoseValue();
            _carctl.Rest();
        }

        /// <summary>
        /// 递归改变层
        /// </summary>
        protected void SetCarLayer(UnityEngine.Transform carTrans)
        {
            // Layer 8 is set on this transform and, through recursion, on each descendant.
            carTrans.gameObject.layer = 8;
            if (carTrans.childCount > 0)
            {
                foreach (Transform node in carTrans)
                {
                    SetCarLayer(node);
                }
            }
        }


        /// <summary>
        /// 使用氮气
        /// </summary>
        public virtual void UseNitrogen()
        {
            // N2OPlusTime stays 0 unless a subclass sets it.
            AddBuff(N2OId, N2OPlusTime);
        }

        /// <summary>
        /// 添加buff
        /// </summary>
        public virtual GroupBuff AddBuff(int _id, float _plusTime = 0)
        {
            return Buffctr.Add(_id, _plusTime);
        }

        /// <summary>
        /// 移除buff通过gid
        /// </summary>
        public virtual void RemoveBuff(int _id)
        {
            Buffctr.Remove(_id);
        }

        /// <summary>
        /// 减少层数
        /// </summary>
        public virtual void RemoveStack(int _id)
        {
            Buffctr.RemoveStack(_id);
        }

        /// <summary>
        /// 选择数值
        /// </summary>
        public virtual void ChoseValue()
        {
            // Copies the buff container's aggregated values into the controller's buff fields;
            // called from Rest and by subclasses.
            _carctl.mBuffAddMaxsp = Buffctr.ValueObject.maxsp;
            _carctl.mBuffAddsp = Buffctr.ValueObject.addsp;
            _carctl.mBuffMaxAngle = Buffctr.ValueObject.maxagl;
        }


        /// <summary>
        /// 更新
        /// </summary>
        public virtual void Update()
        {
            Buffctr.Update();
            // IsFinished makes GameOver and OnePlayerFinished fire once per race, until Rest
            // clears the flag.
            if (!IsFinished && _carctl.EnoughCircle)
            {
                GameOver();
                Mapdata.OnePlayerFinished(this);
            }
        }

        /// <summary>
        /// 开始比赛
        /// </summary>
        public virtual void Run()
        {
            if (_carctl != null)
            {
                _carctl.StartRun(true);
            }
            //保存比赛开始时间
            mStartTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// 停止比赛
        /// </summary>
        public virtual void Stop()
        {
            if (_carctl != null)
            {
                _carctl.StartRun(false);
            }
        }

        /// <summary>
        /// 玩家比赛结束，如果还要花时间监听可以使用
        /// </summary>
        protected virtual void GameOver()
        {
            IsFinished = true;
            // Finish time is EndTime minus the start time, for example 95.5 - 12.0 = 83.5.
            UseTime = _carctl.EndTime - mStartTime;
            Stop();
        }
    }
}
