/*
 * Exchange methods; the only member, kUseStars, is one, so zero is unnamed.
 */
namespace ScriptProject.Car
{
    public enum ExchangeType
    {
        kUseStars = 1,
    }
}
