/// 配置 ItemConfig 自动生成用于读取
/// Date: 2019-09-29 17:43:00

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// ItemConfig 成员内容描述
    /// <summary>
    public class ItemConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "ItemConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public ItemConfig()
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
            // Values is likewise a fresh list on each call.
            get { return new List<ConfigData>(mMaps.Values); }
        }

        
         /// <summary>
         /// One item row. Its fields are readonly and are set once from the reader.
         /// </summary>
         public class ConfigData
         {
            /// <summary>
            /// ID
            /// <summary>
            public readonly int id;
            /// <summary>
            /// 名称
            /// <summary>
            public readonly string name;
            /// <summary>
            /// 描述
            /// <summary>
            public readonly string context;
            /// <summary>
            /// 图集名
            /// <summary>
            public readonly string spritename;
            /// <summary>
            /// 图标名
            /// <summary>
            public readonly string iconname;
            /// <summary>
            /// 使用类型
            /// <summary>
            public readonly int usetype;
            /// <summary>
            /// 使用值
            /// <summary>
            public readonly int usevalue;
            /// <summary>
            /// Reads one row in the file's exact order. Adding, dropping or swapping a read
            /// misaligns every later row.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                name = _reader.ReadString();
                context = _reader.ReadString();
                spritename = _reader.ReadString();
                iconname = _reader.ReadString();
                // usetype and usevalue are kept as raw ints, and nothing in this class interprets
                // them.
                usetype = _reader.ReadInt32();
                usevalue = _reader.ReadInt32();
            }
        }

    }
}
