/*
 * Guide value kinds numbered from one; zero has no named member.
 */
namespace ScriptProject.Guide
{
    public enum GuidValueType
    {
        pvelevel = 1,
        pvplevel = 2,
        pvprank = 3,
    }
}
