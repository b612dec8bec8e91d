/// 配置 CarInfoConfig 自动生成用于读取
/// Date: 2019-06-20 19:46:59

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// CarInfoConfig 成员内容描述
    /// <summary>
    public class CarInfoConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "CarInfoConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public CarInfoConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // A missing file leaves mMaps empty, so every id lookup then returns null instead of
            // the load failing.
            if (_bytes == null)
            {
                return;
            }

            AESReader reader = new AESReader(_bytes);

            // The data opens with an int row count. Each ConfigData then reads its own row from
            // the same reader, so rows must appear back to back.
            int iLength = reader.ReadInt32();
            for(int i=0; i<iLength; ++i)
            {
                ConfigData temp = new ConfigData(reader);
                // A repeated id makes Dictionary.Add throw ArgumentException out of the
                // constructor.
                mMaps.Add(temp.id, temp);
            }

            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids give null rather than KeyNotFoundException, so callers must check
                // the result.
                if( !mMaps.ContainsKey(_id) )
                {
                    return null;
                }
                return mMaps[_id];
            }
        }

        public List<int> Keys
        {
            // A new list on every call, so changing it does not change the table.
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
            /// 车名称
            /// <summary>
            public readonly string name;
            /// <summary>
            /// 兑换类型
            /// <summary>
            public readonly int exchangetype;
            /// <summary>
            /// 兑换图标
            /// <summary>
            public readonly string exchangeicon;
            /// <summary>
            /// 兑换值
            /// <summary>
            public readonly int exchangevalue;
            /// <summary>
            /// 描述
            /// <summary>
            public readonly int context;
            /// <summary>
            /// Buffid
            /// <summary>
            public readonly int[] talents;
            /// <summary>
            /// 汽车的明细
            /// <summary>
            public readonly int classification;
            /// <summary>
            /// The field order here must match the file exactly. One read too many or too few
            /// shifts every later field and row.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                name = _reader.ReadString();
                exchangetype = _reader.ReadInt32();
                exchangeicon = _reader.ReadString();
                exchangevalue = _reader.ReadInt32();
                context = _reader.ReadInt32();
                // Arrays are stored as an int count followed by that many values. A count of 0
                // gives an empty array, and a negative count makes the allocation throw
                // OverflowException.
                int readArrylengthtalents = _reader.ReadInt32();
                talents = new int[readArrylengthtalents];
                for(int i = 0; i < readArrylengthtalents; ++i)
                { 
                    talents[i] = _reader.ReadInt32();
                }
                classification = _reader.ReadInt32();
            }
        }

    }
}
