/*
 * The carparent_ car must call Init once, and then FixedUpdate and Update each step. FixedUpdate
 * casts a ray down from the collider and stores groundDist and touchground_. Update reads that
 * stored groundDist to lower the graphic, so the graphic lags the physics by up to a frame.
 * SelectSkidMark, called by the car, readies the next trail in a two-slot ring; FixedUpdate clears
 * isNewSkid once that trail gets a point, so the next call can advance. getDiameter is static and
 * also used by SampleWheelObject.
 */
using UnityEngine;

namespace CarSpace {
    /// <summary>
    /// Player car wheel. It probes the ground in FixedUpdate and applies suspension, steering and
    /// spin in Update. The back wheels also draw skid trails.
    /// </summary>
    public class WheelObject {
        protected float mMaxRadius;
        protected float mMinRadius = 9999;

        public WheelType wheeltype_;
        public bool issteer_;

        public float radius_;                       
        public float wheelmeshradius_ = 0;

        protected float wheelHangDistance = 1;

        public Transform wheelGraphic_;             
        public SphereCollider collider_;            
        public Transform collidertrans_;            
        public Transform turnObject_;              
        public Transform mSkidPoint;               

        public CarControl carparent_;              

        public Vector3 startwheelGraphicpostion_;   
        public Vector3 goalpos_;                   
        public bool touchground_ { get; private set; }  
        public RaycastHit mRayHit;

        public int lastSkidmark = -1;

        public WheelObject(Transform _wheelmesh ,WheelType _wheeltype, bool _issteer) {
            wheelGraphic_ = _wheelmesh;
            wheeltype_ = _wheeltype;
            issteer_ = _issteer;
        }

        public void Init(CarControl carctl) {
            carparent_ = carctl;
            float meshDiameter = 0;

            // With no MeshFilter the mesh radius stays 0, and the ground distance in FixedUpdate
            // is then measured to the collider centre.
            MeshFilter mesh = wheelGraphic_.GetComponentInChildren<MeshFilter>();
            if (mesh != null)
            {
                meshDiameter = getDiameter(mesh.mesh);
            }

            // Needs a child named after the wheel plus "-col" under PhysicsBody; otherwise
            // GetComponent throws on null.
            Transform col = carctl.PhysicsBody.Find(wheelGraphic_.name + "-col");
            collider_ = col.GetComponent<SphereCollider>();
            // Layer 2 is Ignore Raycast, so the wheel's own ray in FixedUpdate does not hit this
            // collider.
            collider_.gameObject.layer = 2;
            collider_.material = CarControl.mWheelPhysicMat;
            collidertrans_ = collider_.transform;

            // Made before reparenting, under the graphic's old parent, so skid marks come from a
            // fixed point that does not bounce or steer.
            mSkidPoint = new GameObject("skidpoint").transform;
            mSkidPoint.parent = wheelGraphic_.parent;
            mSkidPoint.localPosition = wheelGraphic_.localPosition;
            mSkidPoint.localRotation = wheelGraphic_.localRotation;

            radius_ = collider_.radius;
            wheelmeshradius_ = meshDiameter / 2;

            if (mMaxRadius < radius_) {
                mMaxRadius = radius_;
            }
            if (mMinRadius > radius_) {
                mMinRadius = radius_;
            }
            // A steering wheel sits under a "-Turn" pivot; Update yaws the pivot while spinning
            // the graphic, so the two rotations stay apart.
            if (issteer_) {
                turnObject_ = new GameObject(wheelGraphic_.name + "-Turn").transform;
                turnObject_.SetParent(carparent_.WheelsObject);
                turnObject_.position = wheelGraphic_.position;
                turnObject_.rotation = carparent_.WheelsObject.rotation;
                wheelGraphic_.SetParent(turnObject_);
            }
            else {
                wheelGraphic_.SetParent(carparent_.WheelsObject);
            }

            startwheelGraphicpostion_ = wheelGraphic_.localPosition;
            goalpos_ = collider_.transform.position;

            // Half the collider radius times wheelHangDistance; radius 0.4 gives 0.2.
            suspensionRange = collider_.radius / 2 * wheelHangDistance;

            // Only the back wheels (types above kwheel_rightfront) get a ring of two trails.
            if (wheeltype_ > WheelType.kwheel_rightfront) {
                mSkidDataList = new SkidData[mSkidMaxCount];
                // Each SkidData makes its own instance of this one loaded prefab.
                Object res = Resources.Load("NewSkid/SkidTrail");
                for (int i = 0; i < mSkidMaxCount;i++)
                {
                    mSkidDataList[i] = new SkidData(res, wheelGraphic_.name + "-skid");
                }
                // Selects the first trail so mSkidData is set before FixedUpdate runs.
                SelectSkidMark();
            }
        }

        private Vector3 down = Vector3.down;
        private float groundDist = 10;
        public float suspensionRange;
        public void FixedUpdate(float dt) {

            // Reset each step; with no hit it stays 10 and is then clamped to suspensionRange, so
            // the wheel hangs fully.
            groundDist = 10;
            // The collider's own down, so the probe tilts with the car.
            down = collidertrans_.up * -1;
            // Ray of length 10 against layer mask 1, which is only the Default layer.
            bool hasHit = Physics.Raycast(collidertrans_.position, down, out mRayHit, 10, 1);
            if (hasHit) {
                // The terms simplify to the hit distance minus the mesh radius. Example: distance
                // 0.55, radius 0.5 and mesh radius 0.45 give 0.05 + 0.05 = 0.1.
                groundDist = Vector3.Distance(collidertrans_.position, mRayHit.point) - radius_ + (radius_ - wheelmeshradius_);
                // The wheel counts as grounded only within suspensionRange.
                if (groundDist <= suspensionRange) {
                    touchground_ = true;
                }
                else if (touchground_) {
                    touchground_ = false;
                }
            }
            else if (touchground_) {
                touchground_ = false;
            }

            // Clamped to the range 0 to suspensionRange before Update uses it.
            if (groundDist < 0)
                groundDist = 0;

            if (groundDist > suspensionRange)
                groundDist = suspensionRange;

            // A trail grows only while the wheel is grounded, has a trail and the car is drifting
            // (StartShift).
            if (touchground_ && mSkidData != null && carparent_.StartShift) {
                if (isNewSkid) {
                    // The trail now has a point, so the next SelectSkidMark may move to a new one.
                    isNewSkid = false;
                }
                // Placed radius/2.8 below the skid point, near where the tyre meets the ground.
                mSkidData.UpDateSkid(mSkidPoint.position + Vector3.down * radius_ / 2.8f);
            }
        }

        public void Update(float dt) {
            goalpos_.x = startwheelGraphicpostion_.x;
            // Lowered by groundDist so the wheel drops into dips of up to suspensionRange.
            goalpos_.y = startwheelGraphicpostion_.y - groundDist;
            goalpos_.z = startwheelGraphicpostion_.z;

            if (wheelGraphic_.localPosition.y < goalpos_.y) 
                wheelGraphic_.localPosition = Vector3.Lerp(wheelGraphic_.localPosition, goalpos_, 14f * dt);
            else 
                wheelGraphic_.localPosition = Vector3.Lerp(wheelGraphic_.localPosition, goalpos_, 10f * dt);
            if (issteer_) {
                Vector3 localEulerAngles = turnObject_.localEulerAngles;
                
                // Yaw is SteerPart times 33 degrees, so 1 gives 33° and -0.5 gives -16.5°.
                localEulerAngles.y = carparent_.SteerPart * 33f;
                turnObject_.localEulerAngles = localEulerAngles;
            }
            // Speed over radius in rad/s, times dt, times degrees per radian; speed 10 and radius
            // 0.5 at dt 0.02 turn about 22.9°.
            wheelGraphic_.Rotate(Vector3.right * (carparent_.NowSpeed / radius_) * dt * 57.29578f);
        }

        protected int mSkidIndex = 0;
        protected int mSkidMaxCount = 2;
        protected SkidData mSkidData;
        protected SkidData[] mSkidDataList;
        protected bool isNewSkid;
        protected float noTouchTime = 0;
        /// <summary>
        /// Returns while the current trail is still unused, so repeated calls do not skip through
        /// the ring. Otherwise it hides and clears the next trail and moves the index 0→1→0.
        /// </summary>
        public void SelectSkidMark() {
            if (mSkidDataList == null) {
                return;
            }
            if (isNewSkid) {
                return;
            }
            isNewSkid = true;
            mSkidData = mSkidDataList[mSkidIndex];
            mSkidData.Rest();
            mSkidIndex ++;
            if (mSkidIndex >= mSkidMaxCount) {
                mSkidIndex = 0;
            }
        }

        /// <summary>
        /// If two bounds sides are exactly equal they are taken as the round faces, and z (or x) is
        /// returned; otherwise the largest side is. Example: (0.3, 0.7, 0.7) gives 0.7 by z==y, and
        /// (0.3, 0.7, 0.69) gives 0.7 as the maximum.
        /// </summary>
        public static float getDiameter(Mesh mesh)
        {
            float diameter = 0f;
            if (mesh.bounds.size.z == mesh.bounds.size.x)
            {
                diameter = mesh.bounds.size.z;
            }
            else if (mesh.bounds.size.z == mesh.bounds.size.y)
            {
                diameter = mesh.bounds.size.z;
            }
            else if (mesh.bounds.size.x == mesh.bounds.size.y)
            {
                diameter = mesh.bounds.size.x;
            }
            else
            {
                diameter = mesh.bounds.size.z;
                if (mesh.bounds.size.x > diameter)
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
    }
}
