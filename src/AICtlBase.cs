/*
 * Holds the waypoint-following state shared by AI cars. InitAI stores the speeds and waypoint
 * list, starts at waypoint 0 and aims SpeedDis at its successor. Subclasses choose which transform
 * moves (mPointTrans) and register callbacks with GameUpdateManager lists. OnEnable registers
 * whichever update objects exist again, and OnDisable and OnDestroy unregister them. UpdatePoint
 * asks ChoseWayPoint whether to advance, and GotoNextPoint then updates mileage, laps, heading and
 * look rotation.
 */
using LitEngine;
using LitEngine.UpdateSpace;
using System.Collections.Generic;
using UnityEngine;

public class AICtlBase : CarBase
{

    public float NowSpeed   { get; protected set; }

    public float NowMaxSpeed { get; protected set; }
    public float NowAddSpeed { get; protected set; }
    public float NowAngle { get; protected set; }

    public Vector3 SpeedDis { get; protected set; }

    protected List<MapPoint> mPoints;
    protected MapPoint mNowPoint;
    protected MapPoint mNextPoint;
    protected Quaternion mLookRot;

    protected float mMaxspeed;
    protected float mAddspeed;
    protected float mStreeAngle = 45;
    protected float mShiftTargeteAngle = 25;
    protected float mStlosesp = 0.3f;
    protected float mRunTimer;

    public float AIileage { get; protected set; }

    public int Playerid { get; protected set; }
    protected int mNowid;

    protected Transform mPointTrans;

    protected UpdateObject mUpdateobj;
    protected UpdateObject mFixedUpdateobj;
    protected UpdateObject mLateUpdateobj;

    public virtual void InitAI(int _playerid, float _maxsp, float _adsp, List<MapPoint> _points, List<MapPoint> _mcl)
    {
        Playerid    = _playerid;
        mMaxspeed   = _maxsp;
        mAddspeed   = _adsp;
        mPoints     = _points;
        InitCML(_mcl);

        mNowPoint = mPoints[0];
        // nextid is used directly as an index into mPoints, so every waypoint's nextid must be a
        // valid index in the list.
        mNextPoint = mPoints[mNowPoint.nextid];

        SpeedDis = (mNextPoint.position - mNowPoint.position).normalized;
    }


    public override void Rest()
    {
        base.Rest();

        AIileage        = 0;
        mNowPoint       = mPoints[0];
        mNextPoint      = mPoints[mNowPoint.nextid];

        SpeedDis = (mNextPoint.position - mNowPoint.position).normalized;
    }


    protected virtual void InitUpdate()
    {
        // The callback joins the update list of GameUpdateManager.Instance, and Playerid in the
        // name gives each car's entry a distinct name.
        mUpdateobj = new UpdateObject("AICtl-Update-"+Playerid, AIUpdate);
        mUpdateobj.MaxTime = 0;
        mUpdateobj.Owner = GameUpdateManager.Instance.UpdateList;
        mUpdateobj.RegToOwner();
    }

    protected virtual void InitFixedUpdate()
    {
        mFixedUpdateobj = new UpdateObject("AICtl-FixedUpdate-"+Playerid, AIFixedUpdate);
        mFixedUpdateobj.MaxTime = 0;
        mFixedUpdateobj.Owner = GameUpdateManager.Instance.FixedUpdateList;
        mFixedUpdateobj.RegToOwner();

    }

    protected virtual void InitLateUpdate()
    {
        mLateUpdateobj = new UpdateObject("AICtl-LateUpdate-" + Playerid, AILateUpdate);
        mLateUpdateobj.MaxTime = 0;
        mLateUpdateobj.Owner = GameUpdateManager.Instance.LateUpdateList;
        mLateUpdateobj.RegToOwner();
    }


    protected virtual void AIUpdate()
    {

    }

    protected virtual void AIFixedUpdate()
    {

    }

    protected virtual void AILateUpdate()
    {

    }

    protected virtual void UpdatePoint()
    {
        if (ChoseWayPoint(mNowPoint, mNextPoint, mPointTrans.position, 90f))
        {
            GotoNextPoint();
        }
    }
    protected virtual void GotoNextPoint()
    {
        // AIileage grows by each reached waypoint's len with no lap limit. Ileage changes only
        // during unfinished laps and never drops: clen 250 on lap 1 with Alllen 1000 gives 1250,
        // which replaces Ileage only if it is larger.
        AIileage += mNextPoint.len;
        if(MaxCircleNum > CircleNumber)
        {
            float useIleage = mNextPoint.clen + CircleNumber * Alllen;
            Ileage = useIleage > Ileage ? useIleage : Ileage;
        }

        mNowPoint = mNextPoint;
        mNextPoint = mPoints[mNowPoint.nextid];



        //转圈
        if(MaxCircleNum > CircleNumber && mNextPoint.id < mNowPoint.id)
        {
            // A next id lower than the current one means the route wrapped back to its start, so
            // one lap is counted while laps remain.
            CircleOne();
        }

        // The heading is measured from the moving transform's actual position, not from the
        // reached waypoint, so a car off the line steers back toward the next point.
        SpeedDis = (mNextPoint.position - mPointTrans.position).normalized;
        mLookRot = Quaternion.LookRotation(SpeedDis);
    }
    #region Other Fun

    protected virtual void RegUpdates()
    {
        // The null checks let subclasses create only some of the three update objects, and
        // RegToOwner runs again on each enable.
        if (mUpdateobj != null)
        {
            mUpdateobj.RegToOwner();
        }

        if (mFixedUpdateobj != null)
        {
            mFixedUpdateobj.RegToOwner();
        }

        if (mLateUpdateobj != null)
        {
            mLateUpdateobj.RegToOwner();
        }
    }


    protected virtual void UnRegUpdates()
    {
        if (mUpdateobj != null)
            mUpdateobj.UnRegToOwner();

        if (mFixedUpdateobj != null)
            mFixedUpdateobj.UnRegToOwner();

        if (mLateUpdateobj != null)
            mLateUpdateobj.UnRegToOwner();
    }

    protected virtual void OnEnable()
    {
        RegUpdates();
    }
    protected virtual void OnDisable()
    {
        UnRegUpdates();
    }
    protected virtual void OnDestroy()
    {
        UnRegUpdates();
    }
    #endregion
}
