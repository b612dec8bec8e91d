/*
 * Names the car wheel positions; kwheel_none is zero, so unset fields default to it.
 */
namespace CarSpace
{
    /// <summary>
    /// Wheel type.车轮类型
    /// </summary>
    public enum WheelType
    {
        kwheel_none,

        kwheel_leftfront,
        kwheel_rightfront,
        kwheel_leftback,
        kwheel_rightback,
    }
}
