namespace ScriptProject.State
{
    // 公共状态类型
    public enum State_State
    {
        /// <summary>
        /// Implicit numbering in declaration order: kst_none 0 through kst_disposed 5.
        /// </summary>
        kst_none,

        kst_normal,

        /// <summary>
        /// 加载状态
        /// </summary>
        kst_loading,

        /// <summary>
        /// 加载结束
        /// </summary>
        kst_loadend,

        /// <summary>
        /// 退出状态
        /// </summary>
        kst_quit,

        /// <summary>
        /// 销毁状态
        /// </summary>
        kst_disposed,
    }
}
