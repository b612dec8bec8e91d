/*
 * Builds one instance of every table type during Init and stores it in mMaps, keyed by its exact
 * type. Callers then fetch a table with Get<T>. Get returns null before Init has run, or for a
 * type that was never registered.
 */
using System;
using System.Collections.Generic;

using ScriptProject.Config;

/// <summary>
/// 配置表管理器。
/// </summary>
public class ConfigManager : BaseManager
{
    protected Dictionary<Type, ConfigBase> mMaps = new Dictionary<Type, ConfigBase>();

    #region 初始化
    public ConfigManager():base()
    {

    }

    public override bool Init()
    {
        // When the base initialisation fails, no table is built and Init reports failure.
        if (!base.Init())
        {
            return false;
        }

        AddConfig<CarRuningConfig>();
        AddConfig<CarTalentConfig>();
        AddConfig<MapConfig>();
        AddConfig<AiCarConfig>();
        AddConfig<BuffConfig>();
        AddConfig<AudioConfig>();
        AddConfig<RankConfig>();
        AddConfig<AIEventConfig>();
        AddConfig<LanguageConfig>();
        AddConfig<PVEMainMapConfig>();
        AddConfig<PVESecondMapConfig>();
        AddConfig<MapItemConfig>();
        AddConfig<GuideConfig>();
        AddConfig<GuideKeyConfig>();
        AddConfig<CarInfoConfig>();
        AddConfig<AchievementConfig>();
        AddConfig<DisplayConfig>();
        AddConfig<ItemConfig>();
        return true;
    }

    /// <summary>
    /// 添加一个配置表。
    /// </summary>
    void AddConfig<T>() where T : ConfigBase, new()
    {
        // Each table's constructor reads its file at this point. Adding a type that is already
        // present throws ArgumentException, so calling Init a second time fails.
        mMaps.Add(typeof(T), new T());
    }

    /// <summary>
    /// 获取一个配置表
    /// </summary>
    public T Get<T>() where T : ConfigBase
    {
        // The lookup uses the exact type, so asking for ConfigBase itself finds nothing and
        // returns null.
        if (!mMaps.ContainsKey(typeof(T)))
        {
            return null;
        }
        return mMaps[typeof(T)] as T;
    }
    #endregion
}
