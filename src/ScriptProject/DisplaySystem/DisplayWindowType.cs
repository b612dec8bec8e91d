/*
 * Kinds of display window, each given an explicit value from zero.
 */
namespace ScriptProject.DisplaySystem
{
    public enum DisplayWindowType
    {
        None = 0,
        Achievement = 1,
        Quest = 2,
        GotCar = 3,
        NewLevel = 4,
    }
}
