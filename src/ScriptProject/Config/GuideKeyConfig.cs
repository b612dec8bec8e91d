/// 配置 GuideKeyConfig 自动生成用于读取
/// Date: 2019-07-10 14:12:25

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// GuideKeyConfig 成员内容描述
    /// <summary>
    public class GuideKeyConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "GuideKeyConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public GuideKeyConfig()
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
                // A repeated id throws ArgumentException from Dictionary.Add.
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
            /// 名字
            /// <summary>
            public readonly string keyname;
            /// <summary>
            /// 引导ID
            /// <summary>
            public readonly int[] guideids;
            /// <summary>
            /// Reads one row in the file's exact order. Any change here misaligns the rows after
            /// it.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                keyname = _reader.ReadString();
                // guideids is an int count followed by that many ints. For a count of 2 the loop
                // reads two values, and a count of 0 gives an empty array.
                int readArrylengthguideids = _reader.ReadInt32();
                guideids = new int[readArrylengthguideids];
                for(int i = 0; i < readArrylengthguideids; ++i)
                { 
                    guideids[i] = _reader.ReadInt32();
                }
            }
        }

    }
}
