/*
 * Network identifiers; the only member, knone, has value zero.
 */
namespace ScriptProject.Net
{
    public enum NetDefine
    {
        knone,
    }
}
