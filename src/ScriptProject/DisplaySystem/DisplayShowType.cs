/*
 * Refresh timing choices for display windows, with None as the zero default.
 */
namespace ScriptProject.DisplaySystem
{
    public enum DisplayShowType
    {
        None = 0,

        // 立刻刷新显示当前窗口内容
        Immediately = 1,

        // 当有UI显示的时候刷新窗口内容
        WhenUIShow = 2,
    }
}
