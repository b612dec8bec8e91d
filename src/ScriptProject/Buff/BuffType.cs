/*
 * Buff kinds, the values a buff alters, and the modes for counting stacks.
 */
namespace ScriptProject.Buff
{
    public enum BuffType
    {
        kType_none,
        kType_Speed,
    }

    public enum BuffValueType
    {
        kValue_none,
        kValue_maxsp,
        kValue_addsp,
        kValue_maxangle,
        /// <summary>
        /// Numbering restarts here, so kValue_height becomes 1001 instead of 5.
        /// </summary>
        kValue_fieldview = 1000,
        kValue_height,
    }

    public enum StackCountType
    {
        klevelup,
        kstackcount,
    }
}
