/*
 * Tracks a car's progress around a track held as a list of MapPoint entries chained by nextid.
 * InitCML must run before Rest, because both read that list. UpdateCenterPoint tests the car's
 * position against the current and next points and calls GotoNextCML to step forward. Each step
 * adds to Ileage and, on the wrapping link, calls CircleOne to count a lap and record EndTime.
 * Collisions reset two timers, and script calls are passed to Script_Iterface when one is
 * attached.
 */
using UnityEngine;
using System.Collections.Generic;
using LitEngine.ScriptInterface;

public class CarBase : MonoBehaviour
{
    public static string sCarBody = "body";
    public static string sLeftWheelFrontName = "wheel_leftfront";
    public static string sLeftWheelBackName = "wheel_leftback";
    public static string sRightWheelFrontName = "wheel_rightfront";
    public static string sRightWheelBackName = "wheel_rightback";
    public static string sWheelFrontName = "wheel_front-col";
    public static string sWheelBackName = "wheel_back-col";

    public float mBuffAddMaxsp; //buff加持的速度
    public float mBuffAddsp;
    public float mBuffMaxAngle;

    public float mTalentAddMaxsp;     //天赋加持的速度
    public float mTalentAddsp;
    public float mTalentMaxAngle;
    public float mTalentPowera;

    /// <summary>
    /// 游戏中本赛道最大速度
    /// </summary>
    public float GameMaxSpeed; 

    /// <summary>
    /// 脚本解释层
    /// </summary>
    public BehaviourInterfaceBase Script_Iterface { get; set; }

    /// <summary>
    /// 赛道信息连片组
    /// </summary>
    protected List<MapPoint> mMCL;     
    
    /// <summary>
    /// 现在是第几赛道点
    /// </summary>
    protected MapPoint mMclNowPoint;  

    /// <summary>
    /// 目标赛道点
    /// </summary>
    protected MapPoint mMclNextPoint;

    /// <summary>
    /// 最后赛道组
    /// </summary>
    public int LastMclIndex { get; protected set; }

    /// <summary>
    /// 里程
    /// </summary>
    public float Ileage { get; protected set; }

    /// <summary>
    /// 总赛道长度
    /// </summary>
    public float Alllen { get; protected set; }

    /// <summary>
    /// 结束时间
    /// </summary>
    public float EndTime { get; protected set; }

    public int NowRank = 1;
    /// <summary>
    /// 碰撞计时器
    /// </summary>
    public float OnColTimer { get; protected set; }

    /// <summary>
    /// Starts at 1 and is set back to zero by OnCollision, together with OnColTimer.
    /// </summary>
    protected float mLosesptimer = 1f;

    public int CircleNumber { get; protected set; }                 //现在圈数
    public int MaxCircleNum { get; set; }                           //最大圈数
    /// <summary>
    /// With the default MaxCircleNum of 1, this turns true once the first lap is completed.
    /// </summary>
    public bool EnoughCircle { get { return CircleNumber >= MaxCircleNum; } }
    public bool IsStart { get; protected set; }                     //是否已经开始
    public virtual void StartRun(bool _st)
    {
        IsStart = _st;
    }

    /// <summary>
    /// Sets the lap defaults; Rest also resets CircleNumber to 0 but leaves MaxCircleNum as it is.
    /// </summary>
    public CarBase()
    {
        MaxCircleNum = 1;
        CircleNumber = 0;
    }

    /// <summary>
    /// 重置到起点
    /// </summary>
    public virtual void Rest()
    {
        IsStart = false;
        GameMaxSpeed = 0f;
        NowRank = 1;

        OnColTimer = 999;
        Ileage = 0f;
        EndTime = 999999;
        CircleNumber = 0;

        // Indexes mMCL, so InitCML must already have supplied a non-empty track list.
        mMclNowPoint = mMCL[0];
        mMclNextPoint = mMCL[mMclNowPoint.nextid];
    }

    /// <summary>
    /// 设置赛道信息及位置
    /// </summary>
    /// <param name="_mcl"></param>
    public virtual void InitCML(List<MapPoint> _mcl)
    {
        mMCL = _mcl;

        // The list must be non-empty, since the last entry is indexed here and its clen becomes
        // Alllen.
        LastMclIndex = mMCL.Count - 1;
        mMclNowPoint = mMCL[0];
        mMclNextPoint = mMCL[mMclNowPoint.nextid];

        Alllen = mMCL[LastMclIndex].clen;
    }

    #region 控制类
    public void OnCollision(Collision _collision)
    {
        // Both timers restart from zero on any collision; the collision data itself is not read.
        OnColTimer = 0;
        mLosesptimer = 0;
    }
    #endregion

    /// <summary>
    /// Returns the size of the two matching bounds axes if any pair is equal, else the largest
    /// axis. It is a full extent, not half.
    /// </summary>
    protected float getDiameter(Mesh mesh)
    {
        float diameter = 0;
        // Example with (x, y, z) bounds of 2, 1, 2: the z==x branch returns 2. With 3, 1, 2 no
        // pair matches, so the largest axis, 3, is returned.
        if(mesh.bounds.size.z == mesh.bounds.size.x)
        {
            diameter = mesh.bounds.size.z;
        }
        else if(mesh.bounds.size.z == mesh.bounds.size.y)
        {
            diameter = mesh.bounds.size.z;
        }
        else if(mesh.bounds.size.x == mesh.bounds.size.y)
        {
            diameter = mesh.bounds.size.x;
        }
        else
        {
            diameter = mesh.bounds.size.z;
            if(mesh.bounds.size.x > diameter)
            {
                diameter = mesh.bounds.size.x;
            }
            if (mesh.bounds.size.y > diameter)
            {
                diameter = mesh.bounds.size.y;
            }
        }
        return diameter;
    }

    /// <summary>
    /// 切换赛道点
    /// </summary>
    protected virtual void GotoNextCML()
    {
        // Distance stops accumulating once the required laps are done, so Ileage holds its value
        // after the finish.
        if (MaxCircleNum > CircleNumber)
        {
            Ileage += mMclNextPoint.len;
        }

        mMclNowPoint = mMclNextPoint;
        mMclNextPoint = mMCL[mMclNowPoint.nextid];

        // A lap counts on arriving at a point whose nextid is lower than its own id. For points 0
        // to 9 where 9 links to 0, reaching 9 counts the lap.
        if (MaxCircleNum > CircleNumber && mMclNowPoint.id > mMclNowPoint.nextid)
        {
            CircleOne();
        }
    }

    /// <summary>
    /// 跑完了一圈
    /// </summary>
    protected virtual void CircleOne()
    {
        CircleNumber++;
        if (EnoughCircle)
        {
            // Uses real time since startup, which Time.timeScale does not affect.
            EndTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 转换赛道点
    /// </summary>
    /// <param name="_now"></param>
    /// <param name="_next"></param>
    /// <param name="_pos"></param>
    protected virtual bool ChoseWayPoint(MapPoint _now, MapPoint _next, Vector3 _pos, float _angle)
    {
        if (_now == null || _next == null) return false;
        Vector3 position = _pos;
        Vector3 nowpos = _now.position;
        Vector3 nextpos = _next.position;
        // Heights are zeroed so that only the direction on the ground plane matters.
        nowpos.y = 0;
        nextpos.y = 0;
        position.y = 0;
        Vector3 nn2 = nowpos - nextpos;
        Vector3 p2p = position - nextpos;
        // Example with now at (0,0,0) and next at (0,0,10): a car at (0,0,12) gives 180 degrees
        // and passes the 90 threshold, while a car at (0,0,5) gives 0 and does not.
        float angle = Mathf.Abs(Vector3.Angle(nn2.normalized,p2p.normalized));
        if (angle > _angle)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 当前点和下一个赛道的距离
    /// </summary>
    /// <param name="_next"></param>
    /// <param name="_pos"></param>
    protected virtual bool ChoseWapPointDistance(MapPoint _next, Vector3 _pos)
    {
        if (mMCL == null || _next == null) return false;
        // Unlike ChoseWayPoint, this uses full 3D distance. Every later point is compared against
        // this original distance to _next, not against the previous point.
        float nowdis = Vector3.Distance(_pos, _next.position);
        int outv = 0;
        // outv runs from 0 to 4, so the five points after _next are checked.
        while (outv++ < 5)
        {
            MapPoint nn = mMCL[_next.nextid];
            _next = nn;
            float nextdis = Vector3.Distance(_pos, nn.position);
            if (nextdis < nowdis)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 更新当前赛道点
    /// </summary>
    /// <param name="_pos"></param>
    protected virtual void UpdateCenterPoint(Vector3 _pos)
    {
        //当前位置和下一个赛道点的夹角
        if (ChoseWayPoint(mMclNowPoint, mMclNextPoint, _pos, 90) || ChoseWapPointDistance (mMclNextPoint, _pos) )
        {
            // Moves ahead only one point per call, even if both tests would allow more; later
            // calls catch up.
            GotoNextCML();
        }
    }

    protected virtual void CallScriptFun(string _fun)
    {
        // Script calls are skipped without error when no script layer is attached.
        if (Script_Iterface != null)
            Script_Iterface.CallScriptFunctionByName(_fun);
    }

    protected virtual void CallScriptFunctionByNameParams(string _fun, params object[] _prams)
    {
        if (Script_Iterface != null)
            Script_Iterface.CallScriptFunctionByNameParams(_fun, _prams);
    }
}
