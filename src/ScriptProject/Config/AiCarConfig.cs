/*
 * Loads the AI car table from a binary config file through AESReader. An int32 record count is
 * followed by that many records, each stored by id. A missing file leaves the table empty. The
 * indexer gives null for unknown ids, and Keys and Values return new list copies.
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
    /// 地图ai配置表
    /// </summary>
    public class AiCarConfig : ConfigBase
    {

        public const string kConfigfile = "AiCarConfig.bytes";

        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public AiCarConfig()
        {
            byte[] binary = LoaderManager.LoadConfigFile(kConfigfile);
            if (binary == null)
            {
                return;
            }
            AESReader reader = new AESReader(binary);
            // Leading int32 count of records.
            int max = reader.ReadInt32();
            for (int i = 0; i < max; i++)
            {
                ConfigData cfg = new ConfigData(reader);
                // A repeated id makes Dictionary.Add throw, so ids in the file must be unique.
                mMaps.Add(cfg.id, cfg);
            }
            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids return null; callers must check before using the row.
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
                // Builds a new list on every call.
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
            /// 使用车辆
            /// </summary>
            public readonly int carid;
            /// <summary>
            /// 最大速度
            /// </summary>
            public readonly float maxsp;
            /// <summary>
            /// 加速度
            /// </summary>
            public readonly float addsp;
            /// <summary>
            /// 质量
            /// </summary>
            public readonly float mass;
            /// <summary>
            /// 事件表
            /// </summary>
            public readonly int[] events;

            /// <summary>
            /// Read order must match the file: id, car id, max speed, acceleration and mass as
            /// floats, then a length-prefixed int list of event ids.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                carid = _reader.ReadInt32();
                maxsp = _reader.ReadSingle();
                addsp = _reader.ReadSingle();
                mass = _reader.ReadSingle();
                // Event list length; 0 gives an empty array.
                int max =_reader.ReadInt32();
                events = new int[max];
                for (int i = 0; i < max; i++)
                {
                    events[i] = _reader.ReadInt32();
                }

            }
        }
    }
}
