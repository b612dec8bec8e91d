/*
 * Level outcome values start at one, leaving zero unnamed.
 */
namespace ScriptProject.Player
{
    /// <summary>
    /// 关卡完成状态
    /// </summary>
    public enum LevelFinishedType
    {
        kFinished = 1,
        kFailure = 2,
    }
}
