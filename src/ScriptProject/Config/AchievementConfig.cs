/*
 * Loads the achievement table from a binary config file through AESReader. The file starts with an
 * int32 record count, and each record is read by ConfigData and stored by id. A missing file
 * leaves the table empty. Lookups by id return null when the id is absent, and Keys and Values
 * return fresh list copies.
 */
using UnityEngine;
using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;
using ScriptProject;
using ScriptProject.Buff;

namespace ScriptProject.Config
{
    /// <summary>
    /// 成就配置表
    /// </summary>
    public class AchievementConfig : ConfigBase
    {

        public const string kConfigfile = "AchievementConfig.bytes";

        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public AchievementConfig()
        {
            byte[] binary = LoaderManager.LoadConfigFile(kConfigfile);
            if (binary == null)
            {
                return;
            }
            AESReader reader = new AESReader(binary);
            // Record count comes first, then exactly that many records.
            int max = reader.ReadInt32();
            for (int i = 0; i < max; i++)
            {
                ConfigData cfg = new ConfigData(reader);
                // Ids must be unique; Dictionary.Add throws on a repeated one.
                mMaps.Add(cfg.id, cfg);
            }
            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Absent ids return null, so callers must null-check.
                if (!mMaps.ContainsKey(_id))
                {
                    return null;
                }
                return mMaps[_id];
            }
        }

        /// <summary>
        /// 获取所有的key
        /// </summary>
        public List<int> Keys
        {
            get
            {
                // Returns a new list each time; edits do not affect the table.
                return new List<int>(mMaps.Keys);
            }
        }
        /// <summary>
        /// 获取所有的值
        /// </summary>
        public List<ConfigData> Values
        {
            get
            {
                return new List<ConfigData>(mMaps.Values);
            }
        }

        public class ConfigData
        {
            public readonly int id;
            /// <summary>
            /// 名称id
            /// </summary>
            public readonly string name;
            /// <summary>
            /// 描述
            /// </summary>
            public readonly string context;
            /// <summary>
            /// 触发时机
            /// </summary>
            public readonly int whentype;
            /// <summary>
            /// 触发标签，作为筛选用
            /// </summary>
            public readonly int tag;
            /// <summary>
            /// 对比判断类型
            /// </summary>
            public readonly int comparedtype;
            /// <summary>
            /// 主值
            /// </summary>
            public readonly int value;
            /// <summary>
            /// 子条件列表
            /// </summary>
            public readonly int[] childen;
            /// <summary>
            /// 辅助值列表
            /// </summary>
            public readonly int[] auxiliaryvalues;
            /// <summary>
            /// 奖励物品列表
            /// </summary>
            public readonly int[] items;
            /// <summary>
            /// 奖励物品数量
            /// </summary>
            public readonly int[] itemCounts;
            

            /// <summary>
            /// Field order must match the file: id, two strings, four ints, then four
            /// length-prefixed int arrays.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                name = _reader.ReadString();
                context = _reader.ReadString();
                whentype = _reader.ReadInt32();
                tag = _reader.ReadInt32();
                comparedtype = _reader.ReadInt32();
                value = _reader.ReadInt32();
                // Each array has its own int32 length before its items; 0 gives an empty array.
                int max =_reader.ReadInt32();
                childen = new int[max];
                for (int i = 0; i < max; i++)
                {
                    childen[i] = _reader.ReadInt32();
                }
                max = _reader.ReadInt32();
                auxiliaryvalues = new int[max];
                for (int i = 0; i < max; i++)
                {
                    auxiliaryvalues[i] = _reader.ReadInt32();
                }
                // Items and their counts are read as two separate arrays, each with its own length
                // prefix.
                max = _reader.ReadInt32();
                items = new int[max];
                for (int i = 0; i < max; i++)
                {
                    items[i] = _reader.ReadInt32();
                }
                max = _reader.ReadInt32();
                itemCounts = new int[max];
                for (int i = 0; i < max; i++)
                {
                    itemCounts[i] = _reader.ReadInt32();
                }

            }
        }
    }
}
