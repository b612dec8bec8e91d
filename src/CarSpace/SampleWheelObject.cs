/*
 * Wheel for an AI car (AiDriverCtl). Init links the wheel graphic to its physics collider, adds a
 * skid point and reparents the graphic under the car's wheel root. Update then eases the graphic
 * back to its rest pose and spins it by the car's speed. Unlike WheelObject it does not probe the
 * ground, so Update has no suspension offset. Init must run before Update, because Update needs
 * carparent_ and radius_.
 */
using UnityEngine;
namespace CarSpace {
    public class SampleWheelObject{
        private float mMaxRadius;
        
        public WheelType wheeltype_;
        public bool issteer_;

        public float radius_;
        public float wheelmeshradius_ = 0;

        public float suspensionRange;
        private float wheelHangDistance = 1;

        public Transform wheelGraphic_;            
        public SphereCollider collider_;            
        public Transform collidertrans_;            
        public Transform turnObject_;             
        public Vector3 startwheelGraphicpostion_;  
        public Vector3 goalpos_;                 
        public bool touchground_ { get; private set; }  
        public Transform mSkidPoint;
        public AiDriverCtl carparent_;              

        private int mSkidIndex = 0;
        private int mSkidMaxCount = 2;
        private SkidData mSkidData;
        private SkidData[] mSkidDataList;
        private bool isNewSkid;


        public SampleWheelObject(Transform _wheelmesh, WheelType _wheeltype, bool _issteer) {
            wheelGraphic_ = _wheelmesh;
            wheeltype_ = _wheeltype;
            issteer_ = _issteer;
        }

        private float mMinRadius = 9999;
        public void Init(AiDriverCtl carctl) {
            carparent_ = carctl;
            float meshDiameter = 0;
            // With no MeshFilter, meshDiameter stays 0 and so does wheelmeshradius_.
            MeshFilter mesh = wheelGraphic_.GetComponentInChildren<MeshFilter>();
            if (mesh != null) {
                meshDiameter = WheelObject.getDiameter(mesh.mesh);
            }

            // Needs a child named after the wheel plus "-col" under PhysicsBody; if it is missing,
            // col is null and GetComponent throws.
            Transform col = carctl.PhysicsBody.Find(wheelGraphic_.name + "-col");
            collider_ = col.GetComponent<SphereCollider>();
            // Layer 2 is Unity's Ignore Raycast layer, so wheel ground rays do not hit wheel
            // colliders.
            collider_.gameObject.layer = 2;
            collider_.material = CarControl.mWheelPhysicMat;
            collidertrans_ = collider_.transform;

            // Made under the graphic's parent before the graphic is reparented, so the skid point
            // keeps the rest pose while the graphic moves.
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

            // A steering wheel gets a "-Turn" pivot aligned with WheelsObject to hold it, so a yaw
            // on the pivot stays apart from the spin on the graphic.
            if (issteer_) {
                turnObject_ = new GameObject(wheelGraphic_.name + "-Turn").transform;
                turnObject_.SetParent(carparent_.WheelsObject);
                turnObject_.position = wheelGraphic_.position;
                turnObject_.rotation = carparent_.WheelsObject.rotation;
                wheelGraphic_.SetParent(turnObject_);
            } else {
                wheelGraphic_.SetParent(carparent_.WheelsObject);
            }

            // Captured after reparenting, so it is in the new parent's local space.
            startwheelGraphicpostion_ = wheelGraphic_.localPosition;
            goalpos_ = collider_.transform.position;

            // Half the collider radius times the hang distance; e.g. radius 0.4 gives 0.2.
            suspensionRange = collider_.radius / 2 * wheelHangDistance;
        }

        public void SelectSkidMark() {
            if (mSkidDataList == null) {
                return;
            }
            if (isNewSkid) {
                return;
            }
            isNewSkid = true;
            // Steps through the ring of mSkidMaxCount trails, wrapping to 0.
            mSkidData = mSkidDataList[mSkidIndex];
            mSkidData.Rest();
            mSkidIndex++;
            if (mSkidIndex >= mSkidMaxCount) {
                mSkidIndex = 0;
            }
        }

        public void Update(float dt) {
            goalpos_.x = startwheelGraphicpostion_.x;
            goalpos_.y = startwheelGraphicpostion_.y;
            goalpos_.z = startwheelGraphicpostion_.z;
            if (wheelGraphic_.localPosition.y < goalpos_.y) {
                // Moves back faster when below the rest height (14 per second) than when above it
                // (10).
                wheelGraphic_.localPosition = Vector3.Lerp(wheelGraphic_.localPosition, goalpos_, 14f * dt);
            }
            else {
                wheelGraphic_.localPosition = Vector3.Lerp(wheelGraphic_.localPosition, goalpos_, 10f * dt);
            }
            // Speed over radius gives radians per second; times dt and 57.29578 (degrees per
            // radian) gives this frame's spin. Example: speed 10 and radius 0.5 at dt 0.02 give
            // about 22.9°.
            wheelGraphic_.Rotate(Vector3.right * (carparent_.NowSpeed / radius_) * dt * 57.29578f);
        }
    }
}
