/*
 * Loads the audio table from a binary config file through AESReader, mapping each id to a resource
 * name. An int32 count is followed by that many id and string pairs. A missing file leaves the
 * table empty, and the indexer returns null for unknown ids.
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
    /// 音频配置
    /// </summary>
    public class AudioConfig : ConfigBase
    {

        public const string kConfigfile = "AudioConfig.bytes";

        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public AudioConfig()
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
                // Dictionary.Add throws on a repeated id, so ids must be unique.
                mMaps.Add(cfg.id, cfg);
            }
            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids give null, so callers must check the row before use.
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
                // A new list on each call.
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
            /// 音频文件
            /// </summary>
            public readonly string a_res_name;
            
            /// <summary>
            /// Each record is an int32 id followed by one string, read in that order.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                a_res_name = _reader.ReadString();
            }
        }
    }
}
