/*
 * Drives an arcade car on top of Unity physics: it builds a rigidbody and helper transforms, turns
 * keyboard input into steering, pushes the body forward, handles drifting, charges a power meter
 * and ranks cars. Update polls keys, sets CanShift, updates wheels and sets engine pitch.
 * FixedUpdate then runs gear, steering, drive, drag, mesh following and wheel contact in a fixed
 * order. Drift state lives in two accumulated angles: mAutoAddShiftCarrAngle sums how far the body
 * has turned, and mAutoAddShiftAngle sums how far the travel heading has followed. Their
 * difference is how far SpeedBody, which sets the push direction, is turned away from PhysicsBody.
 * Awake must run before any update because it creates the rigidbody, wheels and audio sources.
 */
using UnityEngine;
using LitEngine;
using System.Collections.Generic;
using CarSpace;

public class CarControl : CarBase
{
    /// <summary>
    /// Interval in unscaled seconds between the rank refreshes made by FixedUpdateDate.
    /// </summary>
    protected const float kMax_t_update = 0.5f;

    #region datas

    /// <summary>
    /// Held-key flags written only by Inputkey and cleared by StartRun(false). When both arrows are
    /// held, left wins in FixedUpdateSteer.
    /// </summary>
    public bool mLeftDown { get; private set; }
    public bool mRightDown { get; private set; }
    public bool mShiftDown { get; private set; }

    /// <summary>
    /// SteerDis is -1, 0 or 1 for left, none or right. SteerPart ramps toward it and stays within
    /// [-1, 1].
    /// </summary>
    public int SteerDis { get; private set; }
    public float SteerPart { get; private set; }

    /// <summary>
    /// Gear index chosen again every fixed step from speed thresholds. It indexes
    /// mCarData.mAddSpeeds.
    /// </summary>
    public int mNowGear;
    /// <summary>
    /// Degrees the body yaws in the current fixed step, so it already includes Fixdt.
    /// </summary>
    public float mNowAngle;
    public float mNowMaxAngle;
    public float mHightSpeedNowMaxAngle;

    /// <summary>
    /// mShiftTime counts seconds of steered drifting. mShiftAngleTimer is the 0..1 lerp factor
    /// toward the drift max angle.
    /// </summary>
    public float mShiftAngleTimer;
    public float mShiftTime;
    /// <summary>
    /// Counts fixed time while a drift recovers without steering, and is zeroed on every steered
    /// drift step.
    /// </summary>
    public float mReShiftTimer;

    /// <summary>
    /// mAutoAddShiftCarrAngle minus mAutoAddShiftAngle is the angle by which SpeedBody lags
    /// PhysicsBody; both reset to zero when no drift is active.
    /// </summary>
    public float mAutoAddShiftAngle;
    public float mAutoAddShiftCarrAngle;

    protected float mSoundVolume;
    public CarSpace.CarData mCarData;

    /// <summary>
    /// Cars compared against this one in ChoseRank, which also writes their NowRank.
    /// </summary>
    public List<CarBase> OtherCars { get; protected set; }

    #endregion

    #region physics datas

    /// <summary>
    /// Applied to the rigidbody once in InitTypeObject.
    /// </summary>
    private float mMass = 100f;
    private float mAngularDrag = 0.1f;

    /// <summary>
    /// Fixdt is cached at the start of each FixedUpdate. xVel and zVel are sideways and forward
    /// velocity in SpeedBody's frame.
    /// </summary>
    private float Fixdt;
    private float xVel;
    private float zVel;
    #endregion

    #region game datas
    /// <summary>
    /// Stays within 0..MaxPower; AddShiftPower fills it and UsePower spends it.
    /// </summary>
    public float NowPower { get; private set; }

    public float DataMaxSpeed { get; private set; }
    public float NowSpeed { get; private set; }
    public float NowAddSpeed { get; private set; }
    public float NowMaxSpeed { get; private set; }

    public bool StartShift { get; private set; }

    /// <summary>
    /// Ground-contact counts rebuilt each fixed step; driving needs more than one back tire down.
    /// </summary>
    public byte TiresOnGround { get; private set; }
    public byte FtiresOnGround { get; private set; }
    public byte BtiresOnGround { get; private set; }


    /// <summary>
    /// Seconds with no wheel touching. Past AirMaxTime the car is handled as airborne.
    /// </summary>
    public float AirTime { get; private set; }
    public float AirMaxTime { get; private set; }

    /// <summary>
    /// Set each frame in Update: the shift key is held and speed is above mShiftMiniSpeed.
    /// </summary>
    public bool CanShift { get; private set; }
    #endregion

    #region Meshes

    protected float mUpdatetimer;

    private const string lineResName = "p_car_pointline.prefab";
    private const string smorkResName = "p_car_e_smoke.prefab";
    private const string mSkidSoundName = "au_carsound_drift.wav";
    private const string mEngineSoundName = "au_carsound_engine.wav";

    /// <summary>
    /// Sizes Wheels and bounds every wheel loop; AddWheel rejects indexes at or above it.
    /// </summary>
    private byte mWheelCount = 4;

    private AudioClip mSkidAudio;
    private AudioSource mSkidSource;

    private AudioClip mEngineAudio;
    private AudioSource mEngineSource;

    private Transform partTrans;
    private ParticleSystem skidParticles;

    Transform lineTrans;
    LineRenderer lineRenderer;
    LineRenderer lineRendererCML;

    #endregion

    #region Prop

    //根物体
    public Transform mRoot { get; private set; }
    /// <summary>
    /// Added to PhysicsBody in InitTypeObject; every force and velocity change goes through it.
    /// </summary>
    public Rigidbody Rig { get; private set; }
    /// <summary>
    /// PhysicsBody is the simulated body. SpeedBody copies its position but may be yawed away
    /// during a drift, and its forward is the push direction.
    /// </summary>
    public Transform PhysicsBody { get; private set; }
    public Transform SpeedBody { get; private set; }

    /// <summary>
    /// This object's own transform; it follows the smoothed CameraLookAtBody each fixed step.
    /// </summary>
    public Transform CarMeshes { get; private set; }

    public Transform CameraLookAtBody { get; private set; }

    public WheelObject[] Wheels { get; private set; }
    public Transform WheelsObject { get; private set; }

    #endregion



    /// <summary>
    /// Static, so the first car to run Init creates them and every later car reuses them.
    /// </summary>
    public static PhysicMaterial mBodyPhysicMat { get; private set; }
    public static PhysicMaterial mWheelPhysicMat { get; private set; }

    /// <summary>
    /// Twenty slots, filled as two ten-point Bezier runs by UpdateLine; the line renderer is sized
    /// to match.
    /// </summary>
    Vector3[] linePoints = new Vector3[20];
    Vector3 linePointUp = Vector3.up * 1f;

    public CarControl()
    {
        // Wheels is sized here, so AddWheel can fill slots 0..3 during Init.
        AirMaxTime = 0.2f;
        OtherCars = new List<CarBase>();
        Wheels = new WheelObject[mWheelCount];
        mCarData = new CarData();
    }

    /// <summary>
    /// With these values a full meter holds three uses of UsePower.
    /// </summary>
    public const float MaxPower = 3000f;
    public const float StepMaxPower = 1000f;

    public override void Rest()
    {
        base.Rest();

        NowPower = 0;
        // Only the power and linear velocity are cleared here; the base Rest handles the rest of
        // the shared state.
        Rig.velocity = Vector3.zero;
    }

    void Awake()
    {
        // Init must come first: InitSound reads mSoundVolume, which Init sets, and PlayCarSound
        // needs the sources InitSound creates.
        Init();
        InitSkid();
        InitSound();

        PlayCarSound();
    }

    /// <summary>
    /// Instantiates one prefab twice: a visible 20-point guide line, and a hidden renderer that
    /// InitAllCMLPoint fills with the whole course.
    /// </summary>
    private void InitCMLLineRender()
    {
        Object obj = LoaderManager.LoadAsset(lineResName);
        GameObject lineObj = (GameObject)Instantiate(obj);
        lineTrans = lineObj.transform;
        lineRenderer = lineObj.GetComponent<LineRenderer>();
        lineRenderer.positionCount = linePoints.Length;
        lineTrans.gameObject.SetActive(true);
        lineTrans.gameObject.name = "CarLine";

        GameObject cmlPoint = (GameObject)Instantiate(obj);
        lineRendererCML = cmlPoint.GetComponent<LineRenderer>();
        cmlPoint.SetActive(false);
        cmlPoint.name = "CMLPoint";
    }

    Vector3 angleVel = Vector3.zero;
    public override void InitCML(List<MapPoint> _mcl)
    {
        base.InitCML(_mcl);
    }
    protected void InitAllCMLPoint()
    {
        //计算所有贝塞尔点
        List<Vector3> allbess = new List<Vector3>();
        // Each curve uses four map points, and the last of them is the first of the next curve,
        // so n points make (n - 1) / 3 curves.
        int clCount = (mMCL.Count - 1) / 3;
        int stid = 0;
        // Leftover points are ignored: 7 points give two curves over indices 0..3 and 3..6, while
        // 6 points give one curve and drop points 4 and 5.
        for (int i = 0; i < clCount; i++)
        {
            // The endpoints stid and stid + 3 are passed first, then the inner points stid + 1 and
            // stid + 2, all raised by linePointUp.
            var bess = Helper.MakeBezierPoints(
                    mMCL[stid].position + linePointUp
                    , mMCL[stid + 3].position + linePointUp
                    , mMCL[stid + 1].position + linePointUp
                    , mMCL[stid + 2].position + linePointUp, 10);
            allbess.AddRange(bess);
            stid += 3;
        }

        // Sized to the gathered total, because the point count depends on the length of the
        // course.
        lineRendererCML.positionCount = allbess.Count;
        for (int i = 0; i < allbess.Count; i++)
        {
            lineRendererCML.SetPosition(i, allbess[i]);
        }
    }

    void InitSkid()
    {
        // The smoke system is stopped here and only fed by the single Emit calls in UpdateWheel.
        GameObject smork = (GameObject)Instantiate(LoaderManager.LoadAsset(smorkResName));
        partTrans = smork.transform;
        skidParticles = smork.GetComponent<ParticleSystem>();
        skidParticles.Stop();
    }

    public void InitSound()
    {
        // Skid audio loops from the start at volume 0; Skid raises the volume instead of starting
        // or stopping the clip.
        mSkidSource = gameObject.AddComponent<AudioSource>();
        mSkidAudio = (AudioClip)LoaderManager.LoadAsset(mSkidSoundName);
        mSkidSource.playOnAwake = false;
        mSkidSource.loop = true;
        mSkidSource.volume = 0;
        mSkidSource.clip = mSkidAudio;
        mSkidSource.Stop();

        mEngineSource = gameObject.AddComponent<AudioSource>();
        mEngineAudio = (AudioClip)LoaderManager.LoadAsset(mEngineSoundName);
        mEngineSource.playOnAwake = false;
        mEngineSource.loop = true;
        // Engine volume is a tenth of the global volume, and GearSound later drives its pitch from
        // speed.
        mEngineSource.volume = 0.1f * mSoundVolume;
        mEngineSource.clip = mEngineAudio;
        mEngineSource.pitch = 0.03f;
        mEngineSource.Stop();
    }

    #region Game Init 游戏初始化
    void Init()
    {
        mSoundVolume = PlayAudioManager.Volume;

        // Expects this object's parent to hold "Body-Physics", and this object to hold a "wheels"
        // child with the four named wheel transforms.
        mRoot = transform.parent;
        CarMeshes = transform;

        if (mBodyPhysicMat == null)
        {
            mBodyPhysicMat = new PhysicMaterial("bodyphysicmat");
            // The body has no friction and takes the larger bounce of the two colliders, so it
            // slides and rebounds off walls instead of gripping them.
            mBodyPhysicMat.dynamicFriction = 0f;
            mBodyPhysicMat.staticFriction = 0f;
            mBodyPhysicMat.bounciness = 0.3f;
            mBodyPhysicMat.frictionCombine = PhysicMaterialCombine.Minimum;
            mBodyPhysicMat.bounceCombine = PhysicMaterialCombine.Maximum;
        }
        if (mWheelPhysicMat == null)
        {
            mWheelPhysicMat = new PhysicMaterial("wheelphysicmat");
            mWheelPhysicMat.dynamicFriction = 0.05f;
            mWheelPhysicMat.staticFriction = 0f;
            mWheelPhysicMat.bounciness = 0f;
            mWheelPhysicMat.frictionCombine = PhysicMaterialCombine.Minimum;
            mWheelPhysicMat.bounceCombine = PhysicMaterialCombine.Minimum;
        }

        // Front wheels go in slots 0 and 1 and back wheels in 2 and 3. The wheel loops treat any
        // type greater than kwheel_rightfront as a back wheel.
        Transform wheels = CarMeshes.Find("wheels");

        AddWheel(0, new WheelObject(
            wheels.Find(sLeftWheelFrontName)
            , WheelType.kwheel_leftfront, true));
        AddWheel(1, new WheelObject(
            wheels.Find(sRightWheelFrontName)
            , WheelType.kwheel_rightfront, true));
        AddWheel(2, new WheelObject(
            wheels.Find(sLeftWheelBackName)
            , WheelType.kwheel_leftback, false));
        AddWheel(3, new WheelObject(
            wheels.Find(sRightWheelBackName)
            , WheelType.kwheel_rightback, false));

        // Order matters: the rigidbody from InitTypeObject is used by InitBodyCol, and InitBodyCol
        // reads the radius of a wheel prepared in InitWheelCol.
        InitTypeObject();
        InitWheelCol();
        InitBodyCol();
    }

    /// <summary>
    /// Indexes out of range are ignored silently rather than growing the array.
    /// </summary>
    public void AddWheel(byte _index, WheelObject _obj)
    {
        if (_index >= mWheelCount)
            return;

        Wheels[_index] = _obj;
    }

    void InitTypeObject()
    {
        // The helper transforms created below start aligned with the physics body and are parented
        // to the root, not to the moving body.
        PhysicsBody = mRoot.Find("Body-Physics");
        CarMeshes.position = PhysicsBody.position;

        SpeedBody = new GameObject("Body-Speed").transform;
        SpeedBody.position = PhysicsBody.position;
        SpeedBody.rotation = PhysicsBody.rotation;
        SpeedBody.SetParent(mRoot);

        CameraLookAtBody = new GameObject("Body-Camera").transform;
        CameraLookAtBody.position = CarMeshes.position;
        CameraLookAtBody.rotation = CarMeshes.rotation;
        CameraLookAtBody.SetParent(mRoot);

        WheelsObject = new GameObject("Mesh-wheels").transform;

        WheelsObject.transform.position = PhysicsBody.position;
        WheelsObject.transform.rotation = PhysicsBody.rotation;
        WheelsObject.SetParent(mRoot);

        // Continuous collision detection and interpolation suit a fast car. maxAngularVelocity 0
        // caps the solver's spin, so yaw comes from the direct Rotate in FixedUpdateAngle.
        Rig = PhysicsBody.gameObject.AddComponent<Rigidbody>();
        Rig.collisionDetectionMode = CollisionDetectionMode.Continuous;
        Rig.mass = mMass;
        Rig.angularDrag = mAngularDrag;
        Rig.maxAngularVelocity = 0;
        Rig.maxDepenetrationVelocity = 2;
        Rig.interpolation = RigidbodyInterpolation.Interpolate;
    }

    void InitWheelCol()
    {
        Transform front = PhysicsBody.Find(sWheelFrontName);
        if (front != null)
        {
            front.GetComponent<SphereCollider>().material = mWheelPhysicMat;
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            front.gameObject.layer = 2;
        }
        Transform back = PhysicsBody.Find(sWheelBackName);
        if (back != null)
        {
            back.GetComponent<SphereCollider>().material = mWheelPhysicMat;
            back.gameObject.layer = 2;
        }

        foreach (var w in Wheels)
        {
            // Every Wheels slot must already be filled by Init, or this loop fails.
            w.Init(this);
        }
    }

    void InitBodyCol()
    {
        float radius = Wheels[0].collider_.radius;
        // Lowers and shifts the centre of mass by half the front-left wheel radius; for a radius
        // of 0.4 the centre is (0, 0.2, 0.2).
        Vector3 center = new Vector3(0, radius * 0.5f, radius * 0.5f);
        Rig.centerOfMass = center;
        MeshCollider col = PhysicsBody.Find("colBody").gameObject.GetComponent<MeshCollider>();
        col.material = mBodyPhysicMat;
        col.convex = true;
    }

    #endregion

    #region Game Control 游戏控制

    /// <summary>
    /// Stopping also clears held keys, so a key still down cannot keep steering or drifting once
    /// the race resumes.
    /// </summary>
    public override void StartRun(bool _st)
    {
        IsStart = _st;
        if (!IsStart)
        {
            mLeftDown = false;
            mRightDown = false;
            mShiftDown = false;
        }
    }

    public void Inputkey(KeyCode _key, bool _down)
    {
        // Input is dropped before the race starts. RightShift shares the shift flag with
        // LeftShift.
        if (!IsStart)
            return;

        switch (_key)
        {
            case KeyCode.LeftArrow:
                mLeftDown = _down;
                break;
            case KeyCode.RightArrow:
                mRightDown = _down;
                break;
            case KeyCode.LeftShift:
            case KeyCode.RightShift:
                mShiftDown = _down;
                break;
        }
    }

    /// <summary>
    /// Polls the keyboard each frame. O fakes a win through script calls, E runs RolloverRest, and
    /// Space calls the script's power use. Arrow and shift presses or releases go to Inputkey, with
    /// either shift key reported as LeftShift.
    /// </summary>
    void ControlInput()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            CallScriptFunctionByNameParams("SetGotItem", new object[1] { 100 });
            CircleNumber = 99;
            EndTime = Time.realtimeSinceStartup;
            CallScriptFun("DebugYouWin");
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            RolloverRest();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            CallScriptFun("DebugUsePower");
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
            Inputkey(KeyCode.LeftArrow, true);
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
            Inputkey(KeyCode.LeftArrow, false);

        if (Input.GetKeyDown(KeyCode.RightArrow))
            Inputkey(KeyCode.RightArrow, true);
        else if (Input.GetKeyUp(KeyCode.RightArrow))
            Inputkey(KeyCode.RightArrow, false);

        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
            Inputkey(KeyCode.LeftShift, true);
        else if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
            Inputkey(KeyCode.LeftShift, false);
    }

    /// <summary>
    /// Gear is chosen before the values that index by gear. Steering runs before Drive, so the push
    /// follows this step's SpeedBody heading, and wheel contact is refreshed for the next step.
    /// </summary>
    void FixedUpdate()
    {
        Fixdt = Time.fixedDeltaTime;
        NowSpeed = Rig.velocity.magnitude;

        FixedUpdateChoseGear();
        FixedUpdateChoseValue();

        FixedUpdateSteer();
        FixedUpdateDrive();
        FixedUpdateDrag();

        FixedUpdateMeshes();

        FixedUpdateWheel();

        UpdateCenterPoint(PhysicsBody.position);

        FixedUpdateDate();
    }

    void FixedUpdateChoseValue()
    {
        // Each value is the car data base plus the buff and talent bonuses.
        NowMaxSpeed = mCarData.mMaxSpeed + mBuffAddMaxsp + mTalentAddMaxsp;
        NowAddSpeed = mCarData.mAddSpeeds[mNowGear] + mBuffAddsp + mTalentAddsp;
    }

    /// <summary>
    /// Picks the first gear whose threshold is at least the speed. With thresholds [10, 20, 30],
    /// speed 15 gives gear 1; speed 35 matches none and falls back to 0.
    /// </summary>
    void FixedUpdateChoseGear()
    {
        mNowGear = 0;
        for (int i = 0; i < mCarData.mMaxGearNumber; i++)
        {
            if (NowSpeed <= mCarData.mGearSpeeds[i])
            {
                mNowGear = i;
                break;
            }
        }
    }

    void FixedUpdateSteer()
    {
        SteerDis = 0;
        if (mLeftDown)
        {
            SteerDis = -1;
        }
        else if (mRightDown)
        {
            SteerDis = 1;
        }

        // With mSteerSpeed 4 and Fixdt 0.02, each held step adds 0.08 to SteerPart, so full lock
        // takes 13 steps.
        if (SteerDis == 0)
        {
            ResetSteerPart();
        }
        else
            SteerPart = Mathf.Clamp(SteerPart + SteerDis * Fixdt * mCarData.mSteerSpeed, -1f, 1f);

        FixedUpdateAngle();
    }

    /// <summary>
    /// Moves SteerPart back toward zero without crossing it, using a separate return rate while a
    /// drift is active.
    /// </summary>
    void ResetSteerPart()
    {
        float speedrest = StartShift ? mCarData.mShiftSteerRestSpeed : mCarData.mSteerRestSpeed;
        if (SteerPart > 0)
            SteerPart = Mathf.Clamp01(SteerPart - Fixdt * speedrest);
        else if (SteerPart < 0)
            SteerPart = Mathf.Clamp(SteerPart + Fixdt * speedrest, -1f, 0);
    }


    void FixedUpdateAngle()
    {
        // With mMaxSpeed 40 and mHightSpeedStartPart 0.75, the band is 30..40, so speed 35 gives
        // sp 0.5, halfway from mMaxAngle to mHightSpeedMaxAngle. A band of 0.1 or less disables
        // the blend.
        float startHighSpeed = mCarData.mMaxSpeed * mCarData.mHightSpeedStartPart;
        float speedBand = mCarData.mMaxSpeed - startHighSpeed;
        float sp = speedBand > 0.1 ? Mathf.Clamp01((NowSpeed - startHighSpeed) / speedBand) : 0f;

        mHightSpeedNowMaxAngle = Mathf.Lerp(mCarData.mMaxAngle, mCarData.mHightSpeedMaxAngle, sp);

        // While drifting is allowed, the limit stays at mMaxAngle until mShiftTime passes
        // mShiftAngleStartTime, then ramps to mShiftMaxAngle. The timer resets only when drifting
        // is not allowed.
        if (CanShift)
        {
            if (mShiftTime > mCarData.mShiftAngleStartTime)
            {
                mShiftAngleTimer += Fixdt * mCarData.mShiftToMaxAngleTime;
                mNowMaxAngle = Mathf.Lerp(mCarData.mMaxAngle, mCarData.mShiftMaxAngle, Mathf.Clamp01(mShiftAngleTimer));
            }
            else
                mNowMaxAngle = mCarData.mMaxAngle;
        }
        else
        {
            //加入速度最高偏移
            mShiftAngleTimer = 0;
            mNowMaxAngle = mHightSpeedNowMaxAngle;
        }

        mNowMaxAngle += mBuffMaxAngle;
        mNowMaxAngle += mTalentMaxAngle;

        mNowAngle = SteerPart * mNowMaxAngle * Fixdt;

        // Rotation is applied only when Helper.IsTrueFloat accepts the angle.
        if (Helper.IsTrueFloat(mNowAngle))
        {
            // The axis is local up tilted backward by mTurnLength; for example 0.5 gives (0, 1,
            // -0.5), so the turn leans the body as well as yawing it.
            PhysicsBody.Rotate(Vector3.up - mCarData.mTurnLength * Vector3.forward
                , mNowAngle, Space.Self);
        }

        FixedUpdateForward();
    }

    void FixedUpdateForward()
    {
        // A steered drift moves the heading through FixedUpdateShiftForward. A drift without
        // steering, or no drift at all, goes through FixedUpdateChoseForward.
        if (CanShift)
        {
            if (SteerDis != 0)
                FixedUpdateShiftForward();
            else
                FixedUpdateChoseForward();
        }
        else
        {
            FixedUpdateChoseForward();
        }
    }
    /// <summary>
    /// While a drift is recovering, the heading gains mAutoShiftAngle * Fixdt each step in the
    /// direction of the gap, which pulls SpeedBody back toward PhysicsBody.
    /// </summary>
    void FixedUpdateChoseForward()
    {
        if (StartShift)
        {
            mReShiftTimer += Fixdt;
            float angledt = mAutoAddShiftCarrAngle - mAutoAddShiftAngle;
            float abs = Mathf.Abs(angledt);
            if (abs > mCarData.mShiftMaxAngleOfSpeedToForward && mNowAngle != 0)
                abs = Mathf.Abs(mNowAngle);
            else
                abs = mCarData.mAutoShiftAngle * Fixdt;
            abs = mCarData.mAutoShiftAngle * Fixdt;

            float add = abs;
            if (angledt < 0)
                add = -abs;
            else
                add = abs;

            mAutoAddShiftAngle += add;
            // The carried angle still collects any steering made during recovery, so the target
            // can move while the heading catches up.
            mAutoAddShiftCarrAngle += mNowAngle;

            // The drift ends when the gap changes sign, meaning the heading overshot; for example,
            // a gap of 5 with a step of 8 leaves -3. It also ends on NaN or when speed falls below
            // mShiftMiniSpeed.
            var newAngledt = mAutoAddShiftCarrAngle - mAutoAddShiftAngle;
            if (float.IsNaN(mAutoAddShiftCarrAngle)
              || float.IsNaN(mAutoAddShiftAngle)
                || (angledt < 0 && newAngledt > 0) || (angledt > 0 && newAngledt < 0)
                || NowSpeed < mCarData.mShiftMiniSpeed
                )
            {
                ShiftEnd();
            }
            else
            {
                var angleGap = mAutoAddShiftCarrAngle - mAutoAddShiftAngle;
                SpeedBody.rotation = PhysicsBody.rotation;
                if (!float.IsNaN(angleGap))
                    SpeedBody.Rotate(SpeedBody.up, -angleGap);
            }

            // Power keeps charging while the heading recovers, at the same rate as a steered
            // drift.
            RestShifting();
        }
        else
        {
            // Outside a drift, SpeedBody matches the body and both accumulators stay at zero, so
            // the next drift starts from no gap.
            SpeedBody.rotation = PhysicsBody.rotation;

            mAutoAddShiftCarrAngle = 0;
            mAutoAddShiftAngle = 0;
        }
    }

    /// <summary>
    /// The heading follows only a fraction of the body's turn. With mForwarAnglePartOfShift 0.3 and
    /// a 2° step, the heading moves 0.6° and the gap grows by 1.4°.
    /// </summary>
    void FixedUpdateShiftForward()
    {
        if (!StartShift)
        {
            ShiftStart();
        }

        mShiftTime += Fixdt;
        mReShiftTimer = 0;

        mAutoAddShiftCarrAngle += mNowAngle;
        float addAngle = mNowAngle * mCarData.mForwarAnglePartOfShift;

        // When the player counter-steers while the carried angle is still ahead of the heading,
        // the follow direction flips. The carried angle then shrinks and the heading moves toward
        // it, closing the gap from both sides.
        bool ba = mAutoAddShiftCarrAngle > 0 && mNowAngle < 0 && mAutoAddShiftCarrAngle > mAutoAddShiftAngle;
        bool bb = mAutoAddShiftCarrAngle < 0 && mNowAngle > 0 && mAutoAddShiftCarrAngle < mAutoAddShiftAngle;
        if (ba || bb)
        {
            addAngle = -addAngle;
        }
        float subAng = Mathf.Abs(mAutoAddShiftCarrAngle - (mAutoAddShiftAngle + addAngle));
        // When the gap would reach mShiftMaxAngleOfSpeedToForward, the carried angle is pinned to
        // plus or minus that limit and the heading to 0, so the gap equals the limit with the
        // carried angle's sign.
        if (subAng >= mCarData.mShiftMaxAngleOfSpeedToForward)
        {
            mAutoAddShiftCarrAngle = mAutoAddShiftCarrAngle > 0 ? mCarData.mShiftMaxAngleOfSpeedToForward : -mCarData.mShiftMaxAngleOfSpeedToForward;
            mAutoAddShiftAngle = 0;
        }
        else
            mAutoAddShiftAngle += addAngle;

        var angleGap = mAutoAddShiftCarrAngle - mAutoAddShiftAngle;
        // SpeedBody is rebuilt from the body's rotation each step and turned back by the gap about
        // its up axis.
        SpeedBody.rotation = PhysicsBody.rotation;
        if (Helper.IsTrueFloat(angleGap))
            SpeedBody.Rotate(SpeedBody.up, -angleGap);

        Shifting();
    }

    void ShiftStart()
    {
        StartShift = true;
        // Every wheel selects a skid mark when the drift starts, and the script is told before any
        // power is charged.
        SelectSkidMark();
        CallScriptFun("ShiftStart");
    }

    void ShiftEnd()
    {
        mAutoAddShiftAngle = 0;
        mAutoAddShiftCarrAngle = 0;

        StartShift = false;
        // A drift counts as good only if it lasted longer than mReShiftGoodTimeMin and the car is
        // still above the minimum drift speed.
        if (mShiftTime > mCarData.mReShiftGoodTimeMin && NowSpeed > mCarData.mShiftMiniSpeed)
            ShiftGood();

        SpeedBody.rotation = PhysicsBody.rotation;
        mShiftTime = 0;
        CallScriptFun("ShiftEnd");
    }

    void Shifting()
    {
        AddShiftPower(mCarData.mPowera + mTalentPowera);
    }
    void RestShifting()
    {
        AddShiftPower(mCarData.mPowera + mTalentPowera);
    }
    void ShiftGood()
    {
        CallScriptFun("ShiftGood");
    }

    /// <summary>
    /// The rate is per second. At 500 and Fixdt 0.02, each step adds 10, so an empty meter fills in
    /// 300 steps and is capped at MaxPower.
    /// </summary>
    void AddShiftPower(float _powera)
    {
        if (NowPower < MaxPower)
        {
            NowPower += _powera * Fixdt;
            if (NowPower > MaxPower) NowPower = MaxPower;
        }
    }

    /// <summary>
    /// Below StepMaxPower it returns false and leaves the meter unchanged; from 2500 it spends down
    /// to 1500 and returns true.
    /// </summary>
    public bool UsePower()
    {
        if (NowPower < StepMaxPower)
            return false;

        NowPower -= StepMaxPower;
        return true;
    }

    #region Drive 车体运动

    void FixedUpdateDrive()
    {
        // SpeedBody follows the body's position even before the start, so its frame is valid for
        // the local velocity below.
        SpeedBody.position = PhysicsBody.position;

        if (!IsStart)
            return;

        // Velocity in SpeedBody's frame: x is sideways slip against the travel heading, and z is
        // along it.
        var localVel = SpeedBody.InverseTransformDirection(Rig.velocity);
        xVel = localVel.x;
        zVel = localVel.z;

        // Driving force needs more than one back tire, in practice both, touching the ground.
        if (BtiresOnGround > 1)
        {
            if (NowSpeed >= NowMaxSpeed)
            {
                // At or above the limit, it brakes against the velocity by NowMaxSpeed * Fixdt;
                // with a limit of 30 and Fixdt 0.02 that is 0.6 per step, as acceleration.
                var fixdrag = (Rig.velocity.normalized * NowMaxSpeed * Fixdt) * -1;
                AddRigForce(fixdrag, ForceMode.Acceleration);
            }
            else
            {
                float addSpeed = NowAddSpeed;
                // Uphill, the gravity share along the nose is added back: gravity -9.81 with
                // forward.y 0.2 adds 1.962.
                if (PhysicsBody.forward.y > 0f)
                    addSpeed = NowAddSpeed + -Physics.gravity.y * PhysicsBody.forward.y;
                Vector3 force = SpeedBody.forward * addSpeed;
                AddRigForce(force, ForceMode.Acceleration);
            }
        }

        // Only the yaw part of angular velocity is kept, because angleVel's x and z stay zero.
        angleVel.y = Rig.angularVelocity.y;
        Rig.angularVelocity = angleVel;

        // OnColTimer climbs only to just above 0.4. Below 0.4 the weaker grip branch runs.
        if (OnColTimer < 0.41f)
            OnColTimer += Fixdt;
        //横向漂移
        if (AirTime < AirMaxTime)
        {
            if (OnColTimer > 0.4f)
            {
                // Grip ramps from 0 to 1 at 5 per second, so after 0.2 s each step removes all
                // sideways slip and 30% of any backward speed.
                if (mLosesptimer < 1f)
                    mLosesptimer = Mathf.Clamp01(mLosesptimer + Fixdt * 5);
                AddRigForce(SpeedBody.right * -xVel * mLosesptimer, ForceMode.VelocityChange);

                if (zVel < 0f) AddRigForce(SpeedBody.forward * -zVel * mLosesptimer * 0.3f, ForceMode.VelocityChange);
            }
            else
            {
                AddRigForce(SpeedBody.right * -xVel * Fixdt, ForceMode.VelocityChange);
                if (zVel < 0f) AddRigForce(SpeedBody.forward * -zVel * Fixdt, ForceMode.VelocityChange);
            }
        }
        else
        {
            // Zeroing the quaternion's x and z leaves a yaw-only target. Lerping toward it at
            // twice Fixdt eases the airborne car upright while it keeps its heading.
            var rot = PhysicsBody.rotation;
            rot.x = 0;
            rot.z = 0;
            PhysicsBody.rotation = Quaternion.Lerp(PhysicsBody.rotation, rot, Fixdt * 2f);
            Rig.angularVelocity = Vector3.zero;

            // Vector3.Angle(up, down) above 90° means the body's up points above the horizon; the
            // car then gets an extra 2 of downward acceleration.
            if (Vector3.Angle(PhysicsBody.up, Vector3.down) > 90f)
            {
                var midDown = Vector3.down * 2f;
                AddRigForce(midDown, ForceMode.Acceleration);
            }

            // Air time charges the meter at mPowerair instead of the drift rate.
            AddShiftPower(mCarData.mPowerair);
        }

        if (AirTime > 0.1f)
            SelectSkidMark();
    }
    void AddRigForce(Vector3 _force, ForceMode _mode)
    {
        // The force is dropped whole if any component fails Helper.IsTrueFloat.
        if (!Helper.IsTrueFloat(_force.x) || !Helper.IsTrueFloat(_force.y) || !Helper.IsTrueFloat(_force.z))
            return;
        Rig.AddForce(_force, _mode);
    }

    void FixedUpdateDrag()
    {
        // Drag applies only before or after the run. Each step removes a 0.33 * Fixdt share of
        // velocity, which is 0.66% at Fixdt 0.02.
        if (IsStart) return;
        AddRigForce(-Rig.velocity * (Fixdt * 0.33f), ForceMode.VelocityChange);
    }

    #endregion

    protected void FixedUpdateMeshes()
    {
        //车体跟随
        float slerpValue = Mathf.Clamp01(0.8f + NowSpeed * 0.01f);

        CameraLookAtBody.position = Vector3.Slerp(CameraLookAtBody.position
            , PhysicsBody.position
            , slerpValue);

        CameraLookAtBody.rotation = Quaternion.Slerp(CameraLookAtBody.rotation
            , PhysicsBody.rotation
            , 0.8f);

        CarMeshes.rotation = CameraLookAtBody.rotation;
        CarMeshes.position = CameraLookAtBody.position;

        WheelsObject.position = CarMeshes.position;
        WheelsObject.rotation = CarMeshes.rotation;
    }

    /// <summary>
    /// Snaps the visual transforms to the body without smoothing, so they do not trail across the
    /// map after a teleport.
    /// </summary>
    public void UpdateMeshPostion()
    {
        CameraLookAtBody.position = PhysicsBody.position;

        CameraLookAtBody.rotation = PhysicsBody.rotation;

        CarMeshes.rotation = CameraLookAtBody.rotation;
        CarMeshes.position = CameraLookAtBody.position;

        WheelsObject.position = CarMeshes.position;
        WheelsObject.rotation = CarMeshes.rotation;
    }

    void FixedUpdateWheel()
    {
        FtiresOnGround = 0;
        TiresOnGround = 0;
        BtiresOnGround = 0;

        // Skid sound plays only while a drift is active and at least one back wheel touches the
        // ground.
        bool backSkid = false;

        for (byte i = 0; i < mWheelCount; i++)
        {
            Wheels[i].FixedUpdate(Fixdt);

            if (Wheels[i].touchground_)
            {
                TiresOnGround++;
                if (Wheels[i].wheeltype_ > WheelType.kwheel_rightfront)
                {
                    BtiresOnGround++;
                    if (StartShift)
                        backSkid = true;
                }
                else
                    FtiresOnGround++;
            }
        }

        if (backSkid)
        {
            float angledt = Mathf.Abs(mAutoAddShiftCarrAngle - mAutoAddShiftAngle);
            // If the limit is 0.1 or less, 1 is used instead, which keeps the volume ratio from
            // dividing by zero or a tiny number.
            float maxang = mCarData.mShiftMaxAngleOfSpeedToForward > 0.1f ? mCarData.mShiftMaxAngleOfSpeedToForward : 1f;
            Skid(true, Mathf.Clamp01(Mathf.Clamp01(angledt / maxang)));
        }
        else
            Skid(false, 0);

        // Any touching wheel resets AirTime; it grows only while all four are off the ground.
        if (TiresOnGround == 0)
        {
            AirTime += Fixdt;
        }
        else
        {
            AirTime = 0f;
        }
    }

    public void Skid(bool play, float volumeFactor)
    {
        if (play)
        {
            // Playing skid is never quieter than half of mSoundVolume: a factor of 0.3 gives 0.8
            // of it, and 0.5 or more gives the full volume.
            mSkidSource.volume = Mathf.Clamp01(volumeFactor + 0.5f) * mSoundVolume;
        }
        else
        {
            mSkidSource.volume = 0;
        }
    }

    /// <summary>
    /// GameMaxSpeed is tracked every step, but ranks refresh only after kMax_t_update unscaled
    /// seconds, so time scale does not change the refresh rate.
    /// </summary>
    void FixedUpdateDate()
    {
        if (NowSpeed > GameMaxSpeed)
            GameMaxSpeed = NowSpeed;

        mUpdatetimer += Time.fixedUnscaledDeltaTime;
        if (mUpdatetimer < kMax_t_update)
            return;
        mUpdatetimer = 0;

        ChoseRank();
    }
    #endregion

    void Update()
    {
        ControlInput();
        // CanShift is set per rendered frame and read by the fixed steps that follow.
        CanShift = mShiftDown && NowSpeed > mCarData.mShiftMiniSpeed;

        UpdateWheel();

        GearSound();
    }

    /// <summary>
    /// Follows nextid five times from mMclNextPoint. The first ten points run from the car to C
    /// shaped by A and B, and the next ten from C to F shaped by D and E.
    /// </summary>
    void UpdateLine()
    {
        var A = mMclNextPoint;
        var B = mMCL[A.nextid];
        var C = mMCL[B.nextid];
        var D = mMCL[C.nextid];
        var E = mMCL[D.nextid];
        var F = mMCL[E.nextid];

        Helper.MakeBezierPointsToArray(linePoints, 0, 10
            , CarMeshes.position + linePointUp
            , C.position + linePointUp
            , A.position + linePointUp
            , B.position + linePointUp);

        Helper.MakeBezierPointsToArray(linePoints, 10, 10
           , C.position + linePointUp
           , F.position + linePointUp
           , D.position + linePointUp
           , E.position + linePointUp);

        int count = linePoints.Length;
        for (int i = 0; i < count; i++)
        {
            lineRenderer.SetPosition(i, linePoints[i]);
        }
    }

    void UpdateWheel()
    {
        for (byte i = 0; i < mWheelCount; i++)
        {
            Wheels[i].Update(Time.deltaTime);

            // Each back wheel that touches the ground during a drift emits one smoke particle per
            // frame, placed below its skid point by radius / 2.8.
            if (Wheels[i].wheeltype_ > WheelType.kwheel_rightfront && StartShift && Wheels[i].touchground_)
            {
                partTrans.position = Wheels[i].mSkidPoint.position + Vector3.down * Wheels[i].radius_ / 2.8f;
                partTrans.rotation = Wheels[i].mSkidPoint.rotation;
                skidParticles.Emit(1);
            }
        }
    }

    void GearSound()
    {
        // Pitch is speed over the car data's max speed plus 0.1, clamped to [0, 1]; 18 of 40 gives
        // 0.55.
        float pitch = Mathf.Clamp01(NowSpeed / DataMaxSpeed + 0.1f);
        if (Helper.IsTrueFloat(pitch))
            mEngineSource.pitch = pitch;
    }

    void OnDestroy()
    {
        // The smoke object is separate from the car's hierarchy, so it is destroyed here along
        // with the loaded assets.
        if (partTrans != null)
            Destroy(partTrans.gameObject);
        LoaderManager.ReleaseAsset(smorkResName);
        LoaderManager.ReleaseAsset(mSkidSoundName);
        LoaderManager.ReleaseAsset(mEngineSoundName);
    }

    /// <summary>
    /// True when _dest ranks ahead of _sor: both finished and _dest finished first, only _dest
    /// finished, or neither finished and _dest has more Ileage.
    /// </summary>
    protected bool IsHightRank(CarBase _sor, CarBase _dest)
    {
        if ((_sor.EnoughCircle && _dest.EnoughCircle && _dest.EndTime < _sor.EndTime) ||
            ((!_sor.EnoughCircle && _dest.EnoughCircle)
            || (!_sor.EnoughCircle && !_dest.EnoughCircle &&
            _dest.Ileage > _sor.Ileage))
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each car's rank is one plus the number of cars ranked ahead of it. With two other cars and
    /// one ahead of this car, this car gets rank 2.
    /// </summary>
    public void ChoseRank()
    {
        var max = OtherCars.Count;
        int selfRank = 1;//自身的排名
        for (int i = 0; i < max; i++)
        {
            int enemyRank = 1;//敌人的排名
            // When neither car ranks ahead of the other, this car is counted ahead of the other
            // one, so ties go to this car.
            if (IsHightRank(this, OtherCars[i]))
                selfRank++;
            else
                enemyRank++;

            for (int j = 0; j < max; j++)
            {
                if (i == j) continue;
                if (IsHightRank(OtherCars[i], OtherCars[j]))
                    enemyRank++;
            }
            OtherCars[i].NowRank = enemyRank;
        }

        NowRank = selfRank;
    }

    protected override void GotoNextCML()
    {
        // Ranks refresh at once when a course point is passed, without waiting for the timer.
        base.GotoNextCML();
        ChoseRank();
    }

    void SelectSkidMark()
    {
        for (byte i = 0; i < mWheelCount; i++)
        {
            Wheels[i].SelectSkidMark();
        }
    }

    void PlayCarSound()
    {
        mSkidSource.Play();
        mEngineSource.Play();
    }

    public void RolloverRest()
    {
        if (!IsStart)
            return;

        AirTime = 0;
        // With no current course point, the car only stops and resets its rotation where it is;
        // otherwise it is moved to that point's position and rotation.
        if (mMclNowPoint == null)
        {
            Rig.velocity = Vector3.zero;
            PhysicsBody.rotation = Quaternion.identity;
        }
        else
        {
            Rig.velocity = Vector3.zero;
            PhysicsBody.position = mMclNowPoint.position;
            PhysicsBody.rotation = mMclNowPoint.rotation;
        }
    }

    public void SetData(CarData _data)
    {
        mCarData = _data;
        // GearSound divides by DataMaxSpeed, so it is set here together with the data.
        DataMaxSpeed = mCarData.mMaxSpeed;
    }
}
