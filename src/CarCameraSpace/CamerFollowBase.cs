/*
 * Base for camera followers. It stores the followed CarControl, the camera and its transform, and
 * declares Update and LateUpdate for subclasses to fill. The public buff fields are offsets that
 * subclasses can add.
 */
using LitEngine;
using LitEngine.IO;
using LitEngine.XmlLoad;
using System.Security;
using UnityEngine;

namespace CarCameraSpace
{
    public abstract class CamerFollowBase
    {
        protected static string cXmlDataFile = "CameraData.xml.bytes";

        public float mBufffieldview;
        public float mBuffHeight;
        protected CarControl mCarcontrol;
        protected Camera mCam;
        protected Transform transform;

        public CamerFollowBase(CarControl _carcontrol, Camera _cam)
        {
            mCarcontrol = _carcontrol;
            mCam = _cam;
            transform = mCam.transform;
        }

        public abstract void Update(float dt);
        public abstract void LateUpdate(float dt);
    }
}
