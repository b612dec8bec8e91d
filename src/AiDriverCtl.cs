/*
 * Drives an AI car through Unity physics. Awake builds the rig: shared physic materials, four
 * wheel objects, a Rigidbody on the sibling Body-Physics, and Body-Speed and Mesh-wheels helpers
 * under the parent. After InitAI registers both callbacks, each fixed step applies buffs, advances
 * waypoints, steers, applies drive, grip and gravity forces, and then eases the visible meshes
 * onto the physics body. Body-Speed mirrors the physics body so velocity can be split into
 * sideways (xVel) and forward (zVel) parts.
 */
using CarSpace;
using LitEngine;
using LitEngine.UpdateSpace;
using System.Collections.Generic;
using UnityEngine;

public class AiDriverCtl : AICtlBase
{
    public Transform mRoot { get; private set; }

    public Rigidbody Rig { get; private set; }

    public Transform PhysicsBody { get; private set; }

    public Transform SpeedBody { get; private set; }

    public Transform CarMeshes { get; private set; }

    public SampleWheelObject[] Wheels { get; private set; }

    public Transform WheelsObject { get; private set; }

    public static PhysicMaterial mBodyPhysicMat { get; private set; }
    public static PhysicMaterial mWheelPhysicMat { get; private set; }
    float mMass = 100;

    float mAngularDrag = 0.1f;


    float mMaxRadius;
    float mMinRadius = 9999;


    float Fixdt;

    float xVel;
    float zVel;

    Vector3 angleVel = Vector3.zero;

    float wheelHangDistance = 1f;

    byte mWheelCount = 4;
    float turnoverTimer;
    protected void Awake()
    {
        Init();

    }

    public override void InitAI(int _playerid, float _maxsp, float _adsp, List<MapPoint> _points, List<MapPoint> _mcl)
    {
        base.InitAI(_playerid, _maxsp, _adsp,  _points,  _mcl);
        mPointTrans = PhysicsBody;
        InitUpdate();
        InitFixedUpdate();
    }

    public override void Rest()
    {
        base.Rest();
        Rig.velocity = Vector3.zero;
    }


    private void Init()
    {
        IsStart = false;
        Wheels = new SampleWheelObject[mWheelCount];
        mRoot = transform.parent;
        CarMeshes = transform;

        // The materials are static, so the first car creates them and every later car shares them.
        if(mBodyPhysicMat == null)
        {
            mBodyPhysicMat = new PhysicMaterial("bodyphysicmat");
            mBodyPhysicMat.dynamicFriction = 0;
            mBodyPhysicMat.staticFriction = 0;
            mBodyPhysicMat.bounciness = 0.1f;
            mBodyPhysicMat.frictionCombine = PhysicMaterialCombine.Minimum;
            mBodyPhysicMat.bounceCombine = PhysicMaterialCombine.Minimum;
        }

        if (mWheelPhysicMat == null)
        {
            mWheelPhysicMat = new PhysicMaterial("wheelphysicmat");
            mWheelPhysicMat.dynamicFriction = 0.1f;
            mWheelPhysicMat.staticFriction = 0.1f;
            mWheelPhysicMat.bounciness = 0;
            mWheelPhysicMat.frictionCombine = PhysicMaterialCombine.Minimum;
            mWheelPhysicMat.bounceCombine = PhysicMaterialCombine.Minimum;
        }

        Transform tmpwheel = CarMeshes.Find("wheels");
        AddWheel(0, new SampleWheelObject(tmpwheel.Find(sLeftWheelFrontName),  WheelType.kwheel_leftfront,true));
        AddWheel(1, new SampleWheelObject(tmpwheel.Find(sRightWheelFrontName), WheelType.kwheel_rightfront, true));
        AddWheel(2, new SampleWheelObject(tmpwheel.Find(sLeftWheelBackName),   WheelType.kwheel_leftback, false));

        AddWheel(3, new SampleWheelObject(tmpwheel.Find(sRightWheelBackName),  WheelType.kwheel_rightback, false));

        // The order matters. InitTypeObject creates PhysicsBody and Rig. InitWheelCol needs
        // PhysicsBody and calls Init on all four wheels. InitBodyCol reads Wheels[0].collider_
        // after that.
        InitTypeObject();
        InitWheelCol();
        InitBodyCol();
    }


    void AddWheel(byte _index , SampleWheelObject _obj)
    {
        if (_index >= mWheelCount)
        {
            return;
        }

        Wheels[_index] = _obj;
    }

    private void InitTypeObject()
    {

        PhysicsBody = mRoot.Find("Body-Physics");
        CarMeshes.position = PhysicsBody.position;
        SpeedBody       = new GameObject("Body-Speed").transform;
        SpeedBody.position = PhysicsBody.position;
        SpeedBody.rotation = PhysicsBody.rotation;
        SpeedBody.SetParent(mRoot);

        WheelsObject    = new GameObject("Mesh-wheels").transform;
        WheelsObject.transform.position = PhysicsBody.position;
        WheelsObject.transform.rotation = PhysicsBody.rotation;
        WheelsObject.SetParent(mRoot);

        // ContinuousDynamic detection helps keep a fast body from passing through colliders, and
        // depenetration is capped at 2 units per second.
        Rig = PhysicsBody.gameObject.AddComponent<Rigidbody>();
        Rig.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        Rig.mass                = mMass;
        Rig.angularDrag         = mAngularDrag;

        Rig.maxAngularVelocity  = 0;
        Rig.maxDepenetrationVelocity = 2;
        Rig.interpolation       = RigidbodyInterpolation.None;

    }



    void InitWheelCol()
    {
        Transform front         = PhysicsBody.Find(sWheelFrontName);
        if(front != null)
        {
            front.GetComponent<SphereCollider>().material = mWheelPhysicMat;
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            front.gameObject.layer = 2;
        }

        Transform back          = PhysicsBody.Find(sWheelBackName);
        if (back != null)
        {
            back.GetComponent<SphereCollider>().material  = mWheelPhysicMat;
            back.gameObject.layer = 2;
        }

        foreach (SampleWheelObject item in Wheels)
        {
            item.Init(this);
        }
    }

    private void InitBodyCol()
    {
        float radius        = Wheels[0].collider_.radius;

        // The centre of mass sits half a wheel radius above and ahead of the body origin: radius
        // 0.4 gives (0, 0.2, 0.2).
        Vector3 centerMass  = new Vector3(0, radius* 0.5f , radius * 0.5f);
        Rig.centerOfMass    = centerMass; 

        MeshCollider bodycol  = PhysicsBody.Find("colBody").GetComponent<MeshCollider>();
        bodycol.material    = mBodyPhysicMat;
        bodycol.convex      = true;
    }

    protected override void GotoNextPoint()
    {
        base.GotoNextPoint();
    }


    public void StreeInput(float _angle)
    {
        float abAngle = Mathf.Abs(_angle);
        if(abAngle < 0.01f)
        {
            return;
        }
        float sign = _angle / Mathf.Abs(_angle);
        // Errors under 0.01 degrees are ignored, and only the magnitude is clamped to mStreeAngle.
        // A 90 degree error becomes 45, and at fixedDeltaTime 0.02 the body turns 45 × 0.02 × 5 =
        // 4.5 degrees.
        abAngle = (abAngle < mStreeAngle) ? abAngle : mStreeAngle;

        _angle = abAngle * sign;

        PhysicsBody.Rotate(PhysicsBody.up, _angle * Fixdt * 5 , Space.Self);
    }


    protected override void AIFixedUpdate()
    {
        Fixdt = Time.fixedDeltaTime;


        // The order matters. Buffs must be in NowMaxSpeed and NowAddSpeed before FixedUpdateDrive
        // reads them, and steering runs before the drive so the thrust follows the new heading.
        FixedUpdateChoseValue();
        UpdatePoint();
        StreeUpdate();
        FixedUpdateDrive();
        FixedUpdateDrag();
        FixedUpdateMeshes();

    }


    void FixedUpdateChoseValue()
    {
        NowMaxSpeed = mMaxspeed + mBuffAddMaxsp;
        NowAddSpeed = mAddspeed + mBuffAddsp;
    }

    protected override void UpdatePoint()
    {
        if(!IsStart)
        {
            return;
        }

        base.UpdatePoint();
        // The timer restarts whenever the current waypoint changes. More than 6 seconds on one
        // segment teleports the body to the next waypoint's pose and advances, which resets the
        // timer on the next step.
        if(mNowid != mNowPoint.id)
        {
            mNowid      = mNowPoint.id;
            mRunTimer   = 0;
        }
        mRunTimer += Time.fixedDeltaTime;
        if (mRunTimer > 6f)
        {
            PhysicsBody.position = mNextPoint.position;
            PhysicsBody.rotation = mNextPoint.rotation;
            GotoNextPoint();
         }
    }

    void  StreeUpdate()
    {
        if (!IsStart)
        {
            return;
        }

        Vector3 tgPos = mNextPoint.position;
        tgPos.y = 0;

        Vector3 nowPos = PhysicsBody.position;
        nowPos.y = 0;
        Vector3 targetDis = (tgPos - nowPos).normalized;
        Vector3 nowForward = PhysicsBody.forward;
        Vector3 cross   =  Vector3.Cross(nowForward, targetDis);

        // Vector3.Angle is unsigned, so the sign of the cross product's y picks the side: negative
        // turns by the negative angle, positive by the positive one, and exactly zero gives no
        // turn.
        float angle = Vector3.Angle(nowForward, targetDis);

        //油門轉彎
        if (cross.y < 0)
        {
            StreeInput(-angle);
        }
        else if (cross.y > 0)
        {
            StreeInput(angle);
        }

        // Body-Speed copies the new rotation so the drive step measures velocity in the steered
        // frame.
        SpeedBody.rotation = PhysicsBody.rotation;

    }

    void FixedUpdateDrive()
    {
        SpeedBody.position = PhysicsBody.position;
        // These values are refreshed even before the start so that FixedUpdateDrag can use zVel.
        NowSpeed = Rig.velocity.magnitude;
        Vector3 local_velocity  = SpeedBody.InverseTransformDirection(Rig.velocity);

        xVel    = local_velocity.x;
        zVel    = local_velocity.z;

        if (!IsStart)
        {
            return;
        }
        float maxsp = NowMaxSpeed;
        if (NowSpeed >= maxsp)
        {
            // At or above the cap, a deceleration of maxsp × Fixdt opposes the motion instead of
            // any thrust: 30 × 0.02 gives 0.6.
            Vector3 backForce = (Rig.velocity).normalized * maxsp * Fixdt * -1;
            AddRigForce(backForce, ForceMode.Acceleration);
        }
        else
        {
            float useAddSpeed = NowAddSpeed;
            //檢查同斜坡
            if (PhysicsBody.forward.y > 0)
            {
                // Uphill, the thrust adds gravity's component along the slope: with gravity -9.81
                // and forward.y 0.2 it gains 1.962.
                useAddSpeed = NowAddSpeed + -Physics.gravity.y * PhysicsBody.forward.y;
            }

            //向前的衝力
            Vector3 addForce = SpeedBody.forward * useAddSpeed;
            AddRigForce(addForce, ForceMode.Acceleration);
        }


        angleVel.y              = Rig.angularVelocity.y;
        // Only yaw spin is kept. The x and z of angleVel stay zero, which cancels roll and pitch
        // spin every step.
        Rig.angularVelocity     = angleVel;


        OnColTimer += Fixdt;
        // OnColTimer is only increased here. Above 0.2 seconds the full-grip branch runs;
        // otherwise the softer branch below runs.
        if (OnColTimer > 0.2f)
        {
            if (mLosesptimer < 1.0f)
            {
                mLosesptimer = Mathf.Clamp01(mLosesptimer + Fixdt * 5f);
            }

            // Sideways velocity is cancelled in proportion to grip, which ramps back to 1 at 5 per
            // second. Speed along the motion is then reduced by mStlosesp times the sideways
            // speed, so sliding costs speed.
            AddRigForce(SpeedBody.right * -xVel * mLosesptimer, ForceMode.VelocityChange);

            AddRigForce(Rig.velocity.normalized * Mathf.Abs(xVel) * -1f * mStlosesp, ForceMode.VelocityChange);

            if (zVel < 0)
            {
                AddRigForce(SpeedBody.forward * -zVel * mLosesptimer * 0.3f, ForceMode.VelocityChange);
            }
        }
        else
        {
            // Shortly after a collision, only a Fixdt share of sideways and backward speed is
            // removed per step, which is 2% at 0.02.
            AddRigForce(SpeedBody.right * -xVel * Fixdt, ForceMode.VelocityChange);
            if (zVel < 0)
            {
                AddRigForce(SpeedBody.forward * -zVel * Fixdt, ForceMode.VelocityChange);
            }
        }

        if (PhysicsBody.up.y < 0)
        {
            turnoverTimer += Fixdt;
        }
        else
        {
            turnoverTimer = 0;
        }

        // Staying upside down for over 0.2 seconds snaps the body to the current waypoint's
        // rotation and stops it, but keeps its position.
        if(turnoverTimer > 0.2f)
        {
            PhysicsBody.rotation = mNowPoint.rotation;
            Rig.angularVelocity = Vector3.zero;
            Rig.velocity = Vector3.zero;
            turnoverTimer = 0;
        }

        //向下的重力
        Vector3 gForce = Vector3.down * 2;
        AddRigForce(gForce, ForceMode.Acceleration);
    }

    void AddRigForce(Vector3 _force, ForceMode _mode)
    {
        // A force with any component rejected by Helper.IsTrueFloat is dropped whole and never
        // reaches the Rigidbody.
        if(!Helper.IsTrueFloat(_force.x) || !Helper.IsTrueFloat(_force.y) || !Helper.IsTrueFloat(_force.z))
        {
            return;
        }

        Rig.AddForce(_force, _mode);
    }

    /// <summary>
    /// 飞车阻力
    /// </summary>
    void FixedUpdateDrag()
    {
        // This applies only while IsStart is false. Each step removes a Fixdt share of forward
        // speed: zVel 10 at 0.02 loses 0.2.
        if (IsStart)
        {
            return;
        }

        AddRigForce(SpeedBody.forward * zVel * Fixdt * -1, ForceMode.VelocityChange);
    }

    /// <summary>
    /// 车身模型刷新
    /// </summary>
    void FixedUpdateMeshes()
    {
        // Position easing tightens with speed, from 0.8 at rest to 0.9 at speed 10 and a full snap
        // from speed 20 up. Rotation always eases by 0.8.
        float pervalue = Mathf.Clamp01(0.8f + NowSpeed * 0.01f);
        CarMeshes.position = Vector3.Lerp(CarMeshes.position, PhysicsBody.position, pervalue);
        CarMeshes.rotation = Quaternion.Slerp(CarMeshes.rotation, PhysicsBody.rotation, 0.8f);
        WheelsObject.position = CarMeshes.position;
        WheelsObject.rotation = CarMeshes.rotation;
    }



    protected override void AIUpdate()
    {
        UpdateMesh();
    }

    protected void UpdateMesh()
    {
        for (int i = 0; i < mWheelCount; i++)
        {
            Wheels[i].Update(Time.deltaTime);
        }
    }
}
