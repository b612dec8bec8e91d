namespace ScriptProject.Quest
{
    /// <summary>
    /// 比较类型
    /// </summary>
    public enum ComparedType
    {
        /// <summary>
        /// None is 0 and the default; the rest follow implicitly, MoreThan 1 through EqualTo 5.
        /// </summary>
        None,
        /// <summary>
        /// 大于值
        /// </summary>
        MoreThan,
        /// <summary>
        /// 小于值
        /// </summary>
        Less,
        /// <summary>
        /// 大于等于
        /// </summary>
        GreaterOrEqualTo,
        /// <summary>
        /// 小于等于
        /// </summary>
        LessThanOrEqualTo,
        /// <summary>
        /// 等于
        /// </summary>
        EqualTo,
    }
}
