/// 配置 PVESecondMapConfig 自动生成用于读取
/// Date: 2019-10-08 18:01:54

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// PVESecondMapConfig 成员内容描述
    /// <summary>
    public class PVESecondMapConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "PVESecondMapConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public PVESecondMapConfig()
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
            // Values is likewise a new list on each call.
            get { return new List<ConfigData>(mMaps.Values); }
        }

        
         /// <summary>
         /// One row of this table. Its fields are readonly and are set once from the reader.
         /// </summary>
         public class ConfigData
         {
            /// <summary>
            /// 二级地图id
            /// <summary>
            public readonly int id;
            /// <summary>
            /// 名称
            /// <summary>
            public readonly string name;
            /// <summary>
            /// 地图id
            /// <summary>
            public readonly int mapid;
            /// <summary>
            /// 战斗ID1|战斗ID2
            /// <summary>
            public readonly int[] ctypes;
            /// <summary>
            /// 距离|COUNT
            /// <summary>
            public readonly int[] typevalues;
            /// <summary>
            /// 显示debris
            /// <summary>
            public readonly int[] items;
            /// <summary>
            /// 赛车id
            /// <summary>
            public readonly int mapcarid;
            /// <summary>
            /// 角色起始位置
            /// <summary>
            public readonly int playerPostion;
            /// <summary>
            /// 过关后跳转地图ID
            /// <summary>
            public readonly int mainpassid;
            /// <summary>
            /// 解锁类型
            /// <summary>
            public readonly string unlocktype;
            /// <summary>
            /// 解锁值
            /// <summary>
            public readonly int[] unlockvalue;
            /// <summary>
            /// 二级目录
            /// <summary>
            public readonly int[] classification;
            /// <summary>
            /// 难度等级
            /// <summary>
            public readonly int levelclass;
            /// <summary>
            /// Reads one row in the file's exact order. Five length-prefixed arrays sit among the
            /// scalar fields, so a changed read here shifts every later field and row.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                name = _reader.ReadString();
                // mapid is kept as a plain int, and nothing here resolves it against another
                // table.
                mapid = _reader.ReadInt32();
                // Each array here is an int count followed by that many ints. A count of 0 gives
                // an empty array.
                int readArrylengthctypes = _reader.ReadInt32();
                ctypes = new int[readArrylengthctypes];
                for(int i = 0; i < readArrylengthctypes; ++i)
                { 
                    ctypes[i] = _reader.ReadInt32();
                }
                // typevalues carries its own count, so nothing here forces it to match ctypes in
                // length. For example, two ctypes with one typevalue still load.
                int readArrylengthtypevalues = _reader.ReadInt32();
                typevalues = new int[readArrylengthtypevalues];
                for(int i = 0; i < readArrylengthtypevalues; ++i)
                { 
                    typevalues[i] = _reader.ReadInt32();
                }
                int readArrylengthitems = _reader.ReadInt32();
                items = new int[readArrylengthitems];
                for(int i = 0; i < readArrylengthitems; ++i)
                { 
                    items[i] = _reader.ReadInt32();
                }
                // mapcarid, playerPostion and mainpassid are three ints in a row. They are stored
                // as read, with no lookup into other tables.
                mapcarid = _reader.ReadInt32();
                playerPostion = _reader.ReadInt32();
                mainpassid = _reader.ReadInt32();
                // unlocktype is a single string, followed by the separate unlockvalue array with
                // its own count.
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
                // levelclass is the last field, so the next row starts right after it.
                levelclass = _reader.ReadInt32();
            }
        }

    }
}
