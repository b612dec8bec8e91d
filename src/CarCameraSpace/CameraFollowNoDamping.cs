/*
 * Places the camera rigidly, with no smoothing, 4.5 units behind and 2 units above the car's
 * CameraLookAtBody in each LateUpdate, aimed at that body. Update does nothing.
 */
using LitEngine;
using LitEngine.IO;
using LitEngine.XmlLoad;
using System.Security;
using UnityEngine;

namespace CarCameraSpace
{
    public class CameraFollowNoDamping : CamerFollowBase
    {



        public CameraFollowNoDamping(CarControl _carcontrol, Camera _cam) : base(_carcontrol,_cam)
        {

        }

        public override void Update(float dt)
        {

        }

        public override void LateUpdate(float dt)
        {
         
            
            Vector3 targetPos        = mCarcontrol.CameraLookAtBody.position - mCarcontrol.CameraLookAtBody.forward * 4.5f;
            targetPos.y += 2;

            transform.position  = targetPos;
            transform.LookAt(mCarcontrol.CameraLookAtBody.position);
        }
    }
}
