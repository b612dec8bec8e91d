/*
 * Two camera follow options, with kfollownodamping as the zero default.
 */
namespace CarCameraSpace
{
    public enum CamerFollowType
    {
        kfollownodamping,
        kfollownormal,
    }
}
