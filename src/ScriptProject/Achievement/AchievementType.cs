/*
 * Achievement categories, with none at zero as the default value.
 */
namespace ScriptProject.Achievement
{
    public enum AchievementType
    {
        none = 0,
        Car = 1,
        Gold = 2,
        Diamond = 3,
        Quest = 4,
        Level = 5,
    }
}
