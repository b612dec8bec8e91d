/// 配置 MapItemConfig 自动生成用于读取
/// Date: 2019-10-08 18:01:55

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// MapItemConfig 成员内容描述
    /// <summary>
    public class MapItemConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "MapItemConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public MapItemConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // With no file the table stays empty and every lookup returns null.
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

        
         /// <summary>
         /// One row pairing an int id with a resource name string.
         /// </summary>
         public class ConfigData
         {
            /// <summary>
            /// 节点id
            /// <summary>
            public readonly int id;
            /// <summary>
            /// 资源名
            /// <summary>
            public readonly string resname;
            /// <summary>
            /// Reads one row, id then resname, matching the file order.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                resname = _reader.ReadString();
            }
        }

    }
}
