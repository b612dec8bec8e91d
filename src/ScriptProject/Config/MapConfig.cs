/// 配置 MapConfig 自动生成用于读取
/// Date: 2019-05-31 15:53:38

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// MapConfig 成员内容描述
    /// <summary>
    public class MapConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "MapConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public MapConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // With no file the table stays empty and every map lookup returns null.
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
                // A repeated map id throws ArgumentException from Dictionary.Add.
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
         /// One map row. Its fields are readonly and are set once from the reader.
         /// </summary>
         public class ConfigData
         {
            /// <summary>
            /// 地图ID 所塑二位数及以上对应pve主线地图id,赛车场，并从1开始。所塑1位数则为二级地图id，范围1-9
            /// <summary>
            public readonly int id;
            /// <summary>
            /// 地图场景名
            /// <summary>
            public readonly string mapscenefile;
            /// <summary>
            /// 锚点名
            /// <summary>
            public readonly string waypointfile;
            /// <summary>
            /// AI名称
            /// <summary>
            public readonly int[] ailist;
            /// <summary>
            /// 音乐
            /// <summary>
            public readonly string map_music_name;
            /// <summary>
            /// 开始相机美术做好的相机，无脚本过度
            /// <summary>
            public readonly string startcamera;
            /// <summary>
            /// 赛车圈数
            /// <summary>
            public readonly int maxcircle;
            /// <summary>
            /// 地图名
            /// <summary>
            public readonly int mapname;
            /// <summary>
            /// 节点id
            /// <summary>
            public readonly int sbfid;
            /// <summary>
            /// 场景事件
            /// <summary>
            public readonly string startevent;
            /// <summary>
            /// 场景事件
            /// <summary>
            public readonly string endevent;
            /// <summary>
            /// Reads one row in the file's exact order. A changed read misaligns the fields and
            /// rows after it.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                mapscenefile = _reader.ReadString();
                waypointfile = _reader.ReadString();
                // ailist is an int count followed by that many ints. For a count of 3 the loop
                // reads three ids, and a count of 0 gives an empty array.
                int readArrylengthailist = _reader.ReadInt32();
                ailist = new int[readArrylengthailist];
                for(int i = 0; i < readArrylengthailist; ++i)
                { 
                    ailist[i] = _reader.ReadInt32();
                }
                map_music_name = _reader.ReadString();
                startcamera = _reader.ReadString();
                // maxcircle is stored as read, with no range check applied here.
                maxcircle = _reader.ReadInt32();
                // mapname is read as an int, not a string, so the file stores a number here.
                mapname = _reader.ReadInt32();
                sbfid = _reader.ReadInt32();
                // startevent and endevent are kept as raw strings, and nothing in this class acts
                // on them.
                startevent = _reader.ReadString();
                endevent = _reader.ReadString();
            }
        }

    }
}
