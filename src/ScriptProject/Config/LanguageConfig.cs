/// 配置 LanguageConfig 自动生成用于读取
/// Date: 2019-07-15 17:49:17

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// LanguageConfig 成员内容描述
    /// <summary>
    public class LanguageConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "LanguageConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public LanguageConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // A missing file leaves the table empty, so every text lookup returns null.
            if (_bytes == null)
            {
                return;
            }

            AESReader reader = new AESReader(_bytes);

            // An int row count comes first. Each pass of the loop lets ConfigData consume exactly
            // one row.
            int iLength = reader.ReadInt32();
            for(int i=0; i<iLength; ++i)
            {
                ConfigData temp = new ConfigData(reader);
                // A repeated id throws ArgumentException from Dictionary.Add.
                mMaps.Add(temp.id, temp);
            }

            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Missing ids return null, so text lookups must check the result before use.
                if( !mMaps.ContainsKey(_id) )
                {
                    return null;
                }
                return mMaps[_id];
            }
        }

        public List<int> Keys
        {
            // Returns a new list on each call.
            get { return new List<int>(mMaps.Keys); }
        }

        public List<ConfigData> Values
        {
            get { return new List<ConfigData>(mMaps.Values); }
        }

        
         public class ConfigData
         {
            /// <summary>
            /// ID
            /// <summary>
            public readonly int id;
            /// <summary>
            /// 描述
            /// <summary>
            public readonly string context;
            /// <summary>
            /// Reads one row. The id must be read before context to match the file.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                context = _reader.ReadString();
            }
        }

    }
}
