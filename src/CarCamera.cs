/*
 * Drives a camera-follow strategy for one car. SetPlayer builds the follower that matches the
 * chosen type. FixedUpdate and LateUpdate then pass the fixed step and the frame delta to it, and
 * do nothing until SetPlayer has run.
 */
using UnityEngine;

public class CarCamera:MonoBehaviour
{
    protected CarControl mCarcontrol;

    protected CarCameraSpace.CamerFollowBase mCamerafollow;
    protected CarCameraSpace.CamerFollowType mFollowType = CarCameraSpace.CamerFollowType.kfollownormal;

    private void Awake()
    {
    }

    public void SetPlayer(CarControl _carcontrol, CarCameraSpace.CamerFollowType _followtype)
    {
        mCarcontrol = _carcontrol;
        mFollowType = _followtype;
        // A follow type not listed here leaves any earlier follower in place.
        switch (mFollowType)
        {
            case CarCameraSpace.CamerFollowType.kfollownodamping:
                mCamerafollow = new CarCameraSpace.CameraFollowNoDamping(mCarcontrol, GetComponent<Camera>());
                break;
            case CarCameraSpace.CamerFollowType.kfollownormal:
                mCamerafollow =  new CarCameraSpace.CameraFollowNormal(mCarcontrol, GetComponent<Camera>());
                break;
        }
    }

    public void SetViewBuff(float _fieldview)
    {
        // Must be called after SetPlayer, because it writes into the follower that SetPlayer
        // creates; SetHeightBuff has the same requirement.
        mCamerafollow.mBufffieldview = _fieldview;
    }

    public void SetHeightBuff(float _height)
    {
        mCamerafollow.mBuffHeight = _height;
    }

    void FixedUpdate()
    {
        if (mCamerafollow == null) return;
        mCamerafollow.Update(Time.fixedDeltaTime);
    }

    private void LateUpdate()
    {
        if (mCamerafollow == null) return;
        mCamerafollow.LateUpdate(Time.deltaTime);
    }
}
