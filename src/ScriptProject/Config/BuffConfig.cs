/*
 * Loads the buff table from a binary config file through AESReader. The file holds an int32 record
 * count and then that many records, each stored in a dictionary by id. A missing file leaves the
 * table empty. The indexer returns null for unknown ids, and Keys and Values return new list
 * copies.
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
    /// buff配置
    /// </summary>
    public class BuffConfig : ConfigBase
    {

        public const string kConfigfile = "BuffConfig.bytes";

        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public BuffConfig()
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
                // Ids must be unique, since Dictionary.Add throws on a repeated key.
                mMaps.Add(cfg.id, cfg);
            }
            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids give null instead of an exception.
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
                // A new list on each call; editing it does not change the table.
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
            /// buff等级
            /// </summary>
            public readonly int level;
            /// <summary>
            /// buff特效路径
            /// </summary>
            public readonly string buff_ect_res_name;
            /// <summary>
            /// 音效文件
            /// </summary>
            public readonly string buff_audio_name;
            /// <summary>
            /// buff作用类型
            /// </summary>
            public readonly int type;
            /// <summary>
            /// 叠加类型
            /// </summary>
            public readonly int stacktype;
            /// <summary>
            /// 持续时间
            /// </summary>
            public readonly float time;
            /// <summary>
            /// 值种类数量
            /// </summary>
            public readonly int valuecount;
            /// <summary>
            /// 值种类
            /// </summary>
            public readonly int[] valuetypes;
            /// <summary>
            /// 值
            /// </summary>
            public readonly float[] values;
            /// <summary>
            /// 连接子Buff
            /// </summary>
            public readonly int[] leveluplist;
            /// <summary>
            /// 可否叠加
            /// </summary>
            public readonly int canstack;
            /// <summary>
            /// 叠加上限
            /// </summary>
            public readonly int stackmax;

            /// <summary>
            /// Read order must match the file: id, level, two strings, type, stack type, time
            /// float, value count, then three length-prefixed arrays and two trailing ints.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                level = _reader.ReadInt32();
                buff_ect_res_name = _reader.ReadString();
                buff_audio_name = _reader.ReadString();
                type = _reader.ReadInt32();
                stacktype = _reader.ReadInt32();
                time = _reader.ReadSingle();
                // valuecount is stored as its own field; the arrays below take their sizes from
                // their own length prefixes, and nothing here checks that the numbers agree.
                valuecount = _reader.ReadInt32();
                int max =_reader.ReadInt32();
                valuetypes = new int[max];
                for (int i = 0; i < max; i++)
                {
                    valuetypes[i] = _reader.ReadInt32();
                }
                max = _reader.ReadInt32();
                // Values are read as floats, while the value types array just above holds ints.
                values = new float[max];
                for (int i = 0; i < max; i++)
                {
                    values[i] = _reader.ReadSingle();
                }
                max = _reader.ReadInt32();
                leveluplist = new int[max];
                for (int i = 0; i < max; i++)
                {
                    leveluplist[i] = _reader.ReadInt32();
                }
                // The two stacking ints come after all three arrays, so any change in array layout
                // shifts them.
                canstack = _reader.ReadInt32();
                stackmax = _reader.ReadInt32();

            }
        }
    }
}
