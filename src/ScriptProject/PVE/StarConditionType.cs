/*
 * Star condition kinds, with knone as the zero default value.
 */
namespace ScriptProject.PVE
{
    public enum StarConditionType
    {
        knone,
        krank,
        ktime,
        kitem,
    }
}
