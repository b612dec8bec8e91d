/*
 * Level event kinds numbered from one, so zero matches none of them.
 */
namespace SDKToolSpace
{
    public enum EventLevelType
    {
        enter = 1,
        finish = 2,
        failure = 3,
        goOut = 4,
        normal = 5,
    }
}
