/*
 * Talent kinds numbered one to five; zero matches no talent.
 */
namespace ScriptProject.Player
{
    public enum TalentType
    {
        kMaxSpeed = 1,
        kGetPower = 2,
        kN2OTime = 3,
        kAddSpeed = 4,
        kMaxAngle = 5,
    }
}
