/// 配置 PVEMainMapConfig 自动生成用于读取
/// Date: 2019-10-08 18:01:54

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// PVEMainMapConfig 成员内容描述
    /// <summary>
    public class PVEMainMapConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "PVEMainMapConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public PVEMainMapConfig()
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
         /// One row of this table. Its fields are readonly and are set once from the reader.
         /// </summary>
         public class ConfigData
         {
            /// <summary>
            /// 主线地图id
            /// <summary>
            public readonly int id;
            /// <summary>
            /// 名称
            /// <summary>
            public readonly string name;
            /// <summary>
            /// 二级地图id
            /// <summary>
            public readonly int[] secendmaps;
            /// <summary>
            /// 照片碎片数量
            /// <summary>
            public readonly int[] photodebris;
            /// <summary>
            /// 描述
            /// <summary>
            public readonly string tiptext;
            /// <summary>
            /// 内容
            /// <summary>
            public readonly string context;
            /// <summary>
            /// 解锁类型
            /// <summary>
            public readonly string unlocktype;
            /// <summary>
            /// 解锁值
            /// <summary>
            public readonly int[] unlockvalue;
            /// <summary>
            /// 主线目录内容
            /// <summary>
            public readonly int[] classification;
            /// <summary>
            /// 难度等级
            /// <summary>
            public readonly int levelclass;
            /// <summary>
            /// 除拼图外子玩法列表
            /// <summary>
            public readonly int[] children;
            /// <summary>
            /// Reads one row in the file's exact order. Five arrays are interleaved with scalar
            /// fields, so a changed read here shifts everything after it.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                name = _reader.ReadString();
                // Every array below uses the same layout: an int count, then that many ints. A
                // count of 2 reads two values, and a count of 0 gives an empty array.
                int readArrylengthsecendmaps = _reader.ReadInt32();
                secendmaps = new int[readArrylengthsecendmaps];
                for(int i = 0; i < readArrylengthsecendmaps; ++i)
                { 
                    secendmaps[i] = _reader.ReadInt32();
                }
                // photodebris has its own length, independent of secendmaps, so the two arrays
                // need not be the same size.
                int readArrylengthphotodebris = _reader.ReadInt32();
                photodebris = new int[readArrylengthphotodebris];
                for(int i = 0; i < readArrylengthphotodebris; ++i)
                { 
                    photodebris[i] = _reader.ReadInt32();
                }
                // tiptext and context are two plain strings read back to back.
                tiptext = _reader.ReadString();
                context = _reader.ReadString();
                // unlocktype is a single string, read before the separate unlockvalue array. The
                // two share no length.
                unlocktype = _reader.ReadString();
                int readArrylengthunlockvalue = _reader.ReadInt32();
                unlockvalue = new int[readArrylengthunlockvalue];
                for(int i = 0; i < readArrylengthunlockvalue; ++i)
                { 
                    unlockvalue[i] = _reader.ReadInt32();
                }
                int readArrylengthclassification = _reader.ReadInt32();
                classification = new int[readArrylengthclassification];
                for(int i = 0; i < readArrylengthclassification; ++i)
                { 
                    classification[i] = _reader.ReadInt32();
                }
                // levelclass sits between the classification and children arrays. It must be read
                // after the former and before the latter's count.
                levelclass = _reader.ReadInt32();
                int readArrylengthchildren = _reader.ReadInt32();
                children = new int[readArrylengthchildren];
                for(int i = 0; i < readArrylengthchildren; ++i)
                { 
                    children[i] = _reader.ReadInt32();
                }
            }
        }

    }
}
