/*
 * Moves a car without physics. Setup hides Body-Physics and registers only a per-frame update.
 * While started, that update advances waypoints, accelerates toward the top speed and eases the
 * rotation toward the heading set at each reached waypoint, moving the transform directly.
 */
using UnityEngine;
using LitEngine.UpdateSpace;
using LitEngine;
using System.Collections.Generic;

public class AIControl : AICtlBase
{

    
    public override void InitAI(int _playerid, float _maxsp, float _adsp, List<MapPoint> _points, List<MapPoint> _mcl)
    {
        base.InitAI(_playerid, _maxsp, _adsp,_points, _mcl);
        transform.parent.Find("Body-Physics").gameObject.SetActive(false);
        mPointTrans  = transform;
        InitUpdate();
    }

    protected override void AIUpdate()
    {
        if (!IsStart)
        {
            return;
        }

        float dt = Time.deltaTime;

        UpdatePoint();
        DriveUpdate(dt);
        StreeUpdate(dt);

    }

    void DriveUpdate(float dt)
    {
        NowSpeed     += mAddspeed * dt;
         if(NowSpeed > mMaxspeed)
        {
            NowSpeed = mMaxspeed;
        }

        // SpeedDis is a unit direction and speed is in units per second: speed 10 at dt 0.02 moves
        // the car 0.2 units.
        mPointTrans.position += SpeedDis * NowSpeed * dt;
    }

    void StreeUpdate(float dt)
    {

        transform.rotation = Quaternion.Lerp(transform.rotation, mLookRot, 0.2f);
    }

    protected override void GotoNextPoint()
    {
        base.GotoNextPoint();
    }
}
