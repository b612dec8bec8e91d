/*
 * Loads the AI behaviour event table from a binary config file read through AESReader. The file
 * holds an int32 record count followed by that many records, each stored in a dictionary by id. If
 * the file cannot be loaded the table stays empty. The indexer returns null for unknown ids, and
 * Keys and Values hand out new list copies.
 */
using UnityEngine;
using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;
using ScriptProject;
using ScriptProject.AI;

namespace ScriptProject.Config
{
    /// <summary>
    /// Ai的行为配置表
    /// </summary>
    public class AIEventConfig : ConfigBase
    {

        public const string kConfigfile = "AIEventConfig.bytes";

        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public AIEventConfig()
        {
            byte[] binary = LoaderManager.LoadConfigFile(kConfigfile);
            if (binary == null)
            {
                return;
            }
            AESReader reader = new AESReader(binary);
            // The leading int32 gives how many records follow.
            int max = reader.ReadInt32();
            for (int i = 0; i < max; i++)
            {
                ConfigData cfg = new ConfigData(reader);
                // Dictionary.Add throws on a repeated id, so each id in the file must be unique.
                mMaps.Add(cfg.id, cfg);
            }
            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids give null rather than an exception, so callers must check the
                // result.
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
                // A new list is built on every call, so changing it does not touch the table.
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
            /// 触发条件类型列表
            /// </summary>
            public readonly int[] cdtlist;

            /// <summary>
            /// 触发条件数值列表
            /// </summary>
            public readonly int[] cdtvaluelist;
            /// <summary>
            /// 维持时间
            /// </summary>
            public readonly float endtime;
            /// <summary>
            /// 等级
            /// </summary>
            public readonly int level;
            /// <summary>
            /// 影响的buffid
            /// </summary>
            public readonly int buffid;

            /// <summary>
            /// Reads must follow the file order: id, condition-type count and ints, condition-value
            /// count and ints, end time float, level, buff id.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                // Each array is prefixed by its own int32 length; a length of 0 gives an empty
                // array.
                int max =_reader.ReadInt32();
                cdtlist = new int[max];
                for (int i = 0; i < max; i++)
                {
                    cdtlist[i] = _reader.ReadInt32();
                }
                max = _reader.ReadInt32();
                cdtvaluelist = new int[max];
                for (int i = 0; i < max; i++)
                {
                    cdtvaluelist[i] = _reader.ReadInt32();
                }
                endtime = _reader.ReadSingle();
                level = _reader.ReadInt32();
                buffid = _reader.ReadInt32();

            }
        }
    }
}
