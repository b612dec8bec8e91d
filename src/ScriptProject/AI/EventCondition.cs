/*
 * Integer-backed condition kinds, numbered from knone at zero in declaration order.
 */
namespace ScriptProject.AI
{
    public enum EventCondition : int
    {
        knone,
        kranklow,
        krankhight,
        kdislow,
        kdishight,
        kcnt,
        ktime,
        kileagelow,
        kileagehight,
    }
}
