namespace ScriptProject.Player
{
    public enum UnlockLevelType
    {
        /// <summary>
        /// kNone is 0 and the default; the three requirement kinds are 1 to 3.
        /// </summary>
        kNone = 0,

        /// <summary>
        /// 需要通关关卡
        /// </summary>
        kNeedLevelFinish = 1,

        /// <summary>
        /// 需要星星
        /// </summary>
        kNeedStar = 2,

        /// <summary>
        /// 需要金币
        /// </summary>
        kNeedGold = 3,
    }
}
