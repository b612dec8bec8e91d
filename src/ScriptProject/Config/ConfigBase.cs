/*
 * Common abstract base that lets ConfigManager hold every table in one map.
 */
namespace ScriptProject.Config
{
    /// <summary>
    /// 配置表基类
    /// </summary>
    public abstract class ConfigBase : BaseObject
    {
        protected ConfigBase():base()
        {

        }

    }
}
