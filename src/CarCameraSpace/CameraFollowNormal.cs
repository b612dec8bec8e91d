/*
 * Smoothed chase camera whose tuning is read at construction from an AES-wrapped XML config,
 * replacing the field defaults. Update prepares the values that LateUpdate uses. It eases a stored
 * forward direction toward the car's, faster when the gap is larger, and eases the height between
 * two levels chosen by StartShift. It also computes a field of view from speed plus an eased buff.
 * LateUpdate then places the camera mDistance behind along the smoothed forward, raises it by the
 * eased height, aims it at the car plus mLookAtPos and applies the field of view.
 */
using LitEngine;
using LitEngine.IO;
using LitEngine.XmlLoad;
using System;
using System.Globalization;
using System.Security;
using System.Text;
using UnityEngine;

namespace CarCameraSpace
{
    public class CameraFollowNormal : CamerFollowBase
    {
        float                   mFieldCurrentView;
        float                   mFieldView;
        float                   mFieldViewDamping;



        #region 相机跟随数据

        public float        mRotationDampingMax  = 6f;
        public float        mRotationDampingMin  = 1f;
        float               mCurrRotationDamping = 1f;
        public float        mRotationDampAngleMax = 60f;//这个度数之前还是max
        Vector3             mCurrentforward;

        public float mFreeHeightFly = 4.2f;
        public float mFreeHeightMin = 2.22f;
        public float mFreeHeightMax = 4.2f;
        public float        mFreeHeightSpeed     = 1.5f;
        float                mFreeHeight = 2.22f;

        public float mDistance                  = 4.3f;

        public float mFieldViewBase             = 65;
        public float mFieldViewMin              = 65;
        public float mFieldViewMax              = 65;

        public float mFieldViewToMaxPart        = 0.5f;

        public float mFieldViewDampBase         = 1.5f;

        //动态视口
        float        mCurrentDynamicFieldView;

        public Vector3              mLookAtPos          = new Vector3(0, 1f, 0);


        #endregion



        //XML data
        public CameraFollowNormal(CarControl _carcontrol, Camera _cam):base (_carcontrol, _cam)
        {
            ReadXmlData();
        }

        void ReadXmlData()
        {

            // AESReader decrypts the bytes before they are decoded as UTF-8 XML, and every tag
            // read below sits under the cameranormal element.
            byte[] xmldatatmp = LoaderManager.LoadConfigFile(cXmlDataFile);

            AESReader reader = new AESReader(xmldatatmp);

            xmldatatmp = reader.ReadAllBytes();
            reader.Dispose();

            SecurityParser xdoc = new SecurityParser();
            xdoc.LoadXml(Encoding.UTF8.GetString(xmldatatmp));


            SecurityElement root = xdoc.ToXml();
            SecurityElement      normaldata  = root.SearchForChildByTag("cameranormal");

            // A missing tag or attribute makes the constructor throw, because the results are used
            // without null checks.
            SecurityElement Rot = normaldata.SearchForChildByTag("Rot");
            SecurityElement FreeHeight= normaldata.SearchForChildByTag("FreeHeight");
            SecurityElement CamDistance= normaldata.SearchForChildByTag("CamDistance");
            SecurityElement FieldView= normaldata.SearchForChildByTag("FieldView");
            SecurityElement LookPostion = normaldata.SearchForChildByTag("LookPostion");

            // The file always writes dots, so it is parsed the same on every device locale.
            mRotationDampingMax = float.Parse(Rot.Attribute("RotationDampingMax"), CultureInfo.InvariantCulture);
            mRotationDampingMin = float.Parse(Rot.Attribute("RotationDampingMin"), CultureInfo.InvariantCulture);
            mRotationDampAngleMax = float.Parse(Rot.Attribute("RotationDampAngleMax"), CultureInfo.InvariantCulture);

            mFreeHeightFly = float.Parse(FreeHeight.Attribute("FreeHeightFly"), CultureInfo.InvariantCulture);
            mFreeHeightMin = float.Parse(FreeHeight.Attribute("FreeHeightMin"), CultureInfo.InvariantCulture);
            mFreeHeightMax = float.Parse(FreeHeight.Attribute("FreeHeightMax"), CultureInfo.InvariantCulture);
            mFreeHeightSpeed = float.Parse(FreeHeight.Attribute("FreeHeightSpeed"), CultureInfo.InvariantCulture);

            mDistance = float.Parse(CamDistance.Attribute("Distance"), CultureInfo.InvariantCulture);

            mFieldViewBase = float.Parse(FieldView.Attribute("FieldViewBase"), CultureInfo.InvariantCulture);
            mFieldViewMin = float.Parse(FieldView.Attribute("FieldViewMin"), CultureInfo.InvariantCulture);
            mFieldViewMax = float.Parse(FieldView.Attribute("FieldViewMax"), CultureInfo.InvariantCulture);
            mFieldViewToMaxPart = float.Parse(FieldView.Attribute("FieldViewToMaxPart"), CultureInfo.InvariantCulture);
            mFieldViewDampBase = float.Parse(FieldView.Attribute("FieldViewDampBase"), CultureInfo.InvariantCulture);

            mLookAtPos = Helper.Vector3Format(LookPostion.Attribute("LookAtPos"));

            // Every field-of-view stage starts at the base value, so the first frames show no
            // easing jump.
            mFieldCurrentView = mCurrentDynamicFieldView = mFieldView = mFieldViewBase;
            mFieldViewDamping = mFieldViewDampBase;
        }


        float GetCamHeight()
        {


            if (mCarcontrol.StartShift)
            {
                // The buff height is added to either level, and Update eases toward the result.
                return mFreeHeightMax + mBuffHeight;
            }

            return mFreeHeightMin + mBuffHeight;

        }

        public override void  Update(float dt)
        {
            if (mCarcontrol == null)
            {
                return;
            }

            float anglecamandcar = Mathf.Abs(Vector3.Angle(mCurrentforward, mCarcontrol.CameraLookAtBody.forward));
            float anglePart = Mathf.Clamp01(anglecamandcar / mRotationDampAngleMax);
            // Damping grows with the gap: 30 degrees against an angle max of 60 gives part 0.5 and
            // damping 3.5 with the 1 to 6 defaults, so Slerp moves 3.5 × dt of the way.
            mCurrRotationDamping = Mathf.Lerp(mRotationDampingMin, mRotationDampingMax, anglePart);
            mCurrentforward = Vector3.Slerp(mCurrentforward, mCarcontrol.CameraLookAtBody.forward, mCurrRotationDamping * dt);


            // Each frame the height closes dt × mFreeHeightSpeed of the remaining gap.
            mFreeHeight         = Mathf.Lerp(mFreeHeight , GetCamHeight(), dt * mFreeHeightSpeed);


            //计算视口
            float speedPart = Mathf.Clamp01( mCarcontrol.NowSpeed / (mCarcontrol.DataMaxSpeed * mFieldViewToMaxPart));
            //防止出现NAN
            if (!Helper.IsTrueFloat(mCurrentDynamicFieldView))
            {
                // speedPart is the speed as a share of DataMaxSpeed × mFieldViewToMaxPart: 20 out
                // of 40 × 0.5 reaches the full value. An invalid previous view forces it to 0.
                speedPart = 0;
            }
            // Min and max are whole view angles; with min equal to max, as in the defaults, speed
            // does not widen the view.
            float speedview         = Mathf.Lerp(mFieldViewMin, mFieldViewMax, speedPart);

            // The buff is eased apart from speed: mFieldCurrentView moves mFieldViewDamping × dt
            // of the way toward the base plus the buff.
            mFieldView          = mFieldViewBase + mBufffieldview;
            // Example: min 65, max 80 and speedPart 0.5 give 72.5, and a buff eased to 70 over
            // base 65 adds 5, for a final 77.5.
            mFieldCurrentView   = Mathf.Lerp(mFieldCurrentView, mFieldView, mFieldViewDamping * dt);


           // Final view is the speed view plus the eased buff, the part of mFieldCurrentView above
           // the base.
           mCurrentDynamicFieldView = speedview + mFieldCurrentView - mFieldViewBase;



        }

        public override void LateUpdate(float dt)
        {


            if (mCarcontrol == null)
            {
                return;
            }

            // The position uses the smoothed forward rather than the car's current one, so the
            // camera trails through turns.
            Vector3 targetPos       = mCarcontrol.CameraLookAtBody.position - mCurrentforward * mDistance;
            targetPos.y += mFreeHeight;
            Vector3 lookPos        = mCarcontrol.CameraLookAtBody.position;

            transform.position  = targetPos;
            // mLookAtPos is a world-space offset added to the body position and is not rotated
            // with the car.
            transform.LookAt(lookPos + mLookAtPos);

            // An invalid view is logged, and both mFieldView and the camera fall back to the base
            // value.
            if (Helper.IsTrueFloat(mCurrentDynamicFieldView))
            {
                mCam.fieldOfView    = mCurrentDynamicFieldView;
            }
            else
            {
                Debug.LogError("错误的视口数据:" + mCurrentDynamicFieldView);
                mFieldView = mFieldViewBase;
                mCam.fieldOfView    = mFieldViewBase;
            }


        }
    }
}
