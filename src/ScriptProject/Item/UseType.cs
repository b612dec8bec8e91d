/*
 * Item use effects, with none at zero and three effect kinds.
 */
namespace ScriptProject.Item
{
    public enum UseType
    {
        none = 0,

        addgold = 1,
        adddim = 2,
        addcar = 3,
    }
}
