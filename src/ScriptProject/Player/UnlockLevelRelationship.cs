namespace ScriptProject.Player
{
    /// <summary>
    /// 解锁关卡类型
    /// </summary>
    public enum UnlockLevelRelationship
    {
        /// <summary>
        /// 有一个满足条件
        /// </summary>
        kOr = 1,

        /// <summary>
        /// 同时满足条件
        /// </summary>
        kAnd = 2,
    }
}
