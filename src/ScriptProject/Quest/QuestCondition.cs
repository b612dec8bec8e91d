namespace ScriptProject.Quest
{
    // 任务完成条件
    public enum QuestCondition
    {
        /// <summary>
        /// none is 0, so an unset condition reads as none.
        /// </summary>
        none = 0, // 无

        levelFinishedCount = 1, // 指定关卡通过次数
        levelFailureCount = 2, // 指定关卡失败次数
        levelUseTime = 3, // 指定关卡使用时间
        levelStar = 4, // 指定关卡星数
        levelSingleFinishedCount = 5, //  指定关卡单局通过次数
        levelSingleFailureCount = 6, // 指定关卡单局失败次数
        levelSingleMaxSpeed = 7, // 指定关卡单局最大速度
        levelSingleRankCount_1 = 8, // 指定关卡单局排名
        levelSingleRankCount_2 = 9, // 指定关卡单局排名
        levelSingleRankCount_3 = 10, // 指定关卡单局排名
        /// <summary>
        /// Numbering skips 11 to 13, so N2OCount_1 is 14 and those three values name no condition.
        /// </summary>
        N2OCount_1 = 14, // 指定关卡单局N2O排名
        N2OCount_2 = 15, // 指定关卡单局N2O排名
        N2OCount_3 = 16, // 指定关卡单局N2O排名
        N2OCountAll = 17, // 指定关卡单局N2O使用量
        FinishedLevelCount = 18, // 指定分节关卡通关次数
        StarsLevelCount_1 = 19, // 指定分节关卡星星
        StarsLevelCount_2 = 20, // 指定分节关卡星星
        StarsLevelCount_3 = 21, // 指定分节关卡星星
        AllStarsCount = 22, // 指定分节关卡星星总数
        PlayLevelCount = 23, // 指定分节关卡游戏轮数
        Ranking_1 = 24, // 指定分节关卡指定次数达到指定排行
        Ranking_2 = 25, // 指定分节关卡指定次数达到指定排行
        Ranking_3 = 26, // 指定分节关卡指定次数达到指定排行
        Ranking3Count = 27,  // 指定分节关卡指定次数达到指定排行

        /// <summary>
        /// From here values go in blocks: 28-29 levels, 40s items, 50s gold, 60s diamonds, 70s
        /// quests, 80s cars.
        /// </summary>
        FirstLevelUnlockCount = 28, // 一级关卡解锁数量
        SingleFirstLevelStarCount = 29, // 一级关卡单次星星数量

        GotItemCount = 40, // 获取指定道具
        ItemCount = 41, // 指定道具数量

        goldadd = 50, // 获取指定金币数量
        goldremove = 51, // 花费指定金币数量

        diamondadd = 60, // 获取指定钻石数量
        diamondremove = 61, // 花费指定钻石数量

        questGameEndCount = 70, // 完成任务次数 叠加完成
        questCount = 71, // 完成指定任务数量
        questSingle = 72, // 完成指定任务

        gotcarCount = 80, // 赛车获取数量
        gotcarsingle = 81, // 获取指定赛车
    }
}
