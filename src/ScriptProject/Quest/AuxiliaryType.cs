namespace ScriptProject.Quest
{
    /// <summary>
    /// Numbering starts at 0 with FirstLevelId, so an unset field reads as FirstLevelId, not as a
    /// none value.
    /// </summary>
    public enum AuxiliaryType
    {
        /// <summary>
        /// 关卡一级ID
        /// </summary>
        FirstLevelId = 0,

        /// <summary>
        /// 关卡二级ID
        /// </summary>
        SecondLevelId = 1,

        /// <summary>
        /// 车辆ID
        /// </summary>
        CarId = 2,

        /// <summary>
        /// 物品ID
        /// </summary>
        ItemId = 3,

        /// <summary>
        /// 任务ID
        /// </summary>
        QuestId = 4,
    }
}
