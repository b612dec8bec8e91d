/// 配置 DisplayConfig 自动生成用于读取
/// Date: 2019-08-21 15:58:24

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// DisplayConfig 成员内容描述
    /// <summary>
    public class DisplayConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "DisplayConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public DisplayConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // A missing file leaves the table empty, so every lookup returns null.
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
                // A repeated id throws ArgumentException here.
                mMaps.Add(temp.id, temp);
            }

            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids return null instead of throwing.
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
            /// 本地配置key
            /// <summary>
            public readonly string showkey;
            /// <summary>
            /// 延时
            /// <summary>
            public readonly float delaytime;
            /// <summary>
            /// 展示类型
            /// <summary>
            public readonly int showtype;
            /// <summary>
            /// 最大展示次数
            /// <summary>
            public readonly float maxtime;
            /// <summary>
            /// Reads one row in the file's exact order. A mismatch misaligns every later row.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                // showkey is kept as the raw string, and nothing here resolves it.
                showkey = _reader.ReadString();
                delaytime = _reader.ReadSingle();
                showtype = _reader.ReadInt32();
                // maxtime is read as a float, like delaytime, so the file must hold a
                // single-precision value here.
                maxtime = _reader.ReadSingle();
            }
        }

    }
}
