/*
 * Guide step kinds with explicit values from one to eight; zero is left unnamed.
 */
namespace ScriptProject.Guide
{
    public enum GuideType
    {
        picture = 1,
        btnHaveClick = 2,
        btnNext = 3,
        effect = 4,
        btnPress = 5,
        cantControl = 6,
        showRawimg = 7,
        showObject = 8,
    }
}
