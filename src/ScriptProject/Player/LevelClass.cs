/*
 * Level classes with explicit values; none is zero and tower is five.
 */
namespace ScriptProject.Player
{
    public enum LevelClass
    {
        none = 0,

        normal = 1,

        hidelevel = 2,

        quest = 3,

        other = 4,

        tower = 5,
    }
}
