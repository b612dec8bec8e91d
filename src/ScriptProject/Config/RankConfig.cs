////AUTO GEN BY TOOL ,DON'T EDIT IT!
using System.Collections.Generic;
using LitEngine;
using  ScriptProject.Player;
using ScriptProject.Config;

namespace ScriptProject.Config
{
    /// <summary>
    /// Loads rank rows from the config file at construction and indexes them by id.
    /// </summary>
    public class RankConfig : ConfigBase
    {
        public const string kConfigfile = "RankConfig.bytes";

        public class ConfigData
        {
            public readonly int id;
            public readonly int integralmax;
            public readonly int integralmin;
            public readonly int[] getibylev;
            public readonly int[] maps;
            public readonly string icon;
            public readonly int rank;
            public readonly int rankmax;
            public readonly int rankmin;

            /// <summary>
            /// Fields are read in this fixed order, which must match the file layout; each array is
            /// an Int32 count followed by that many Int32 values.
            /// </summary>
            public ConfigData(LitEngine.IO.AESReader _reader)
            {
                 id = _reader.ReadInt32();
                 integralmax = _reader.ReadInt32();
                 integralmin = _reader.ReadInt32();
                 int getibylevCnt = _reader.ReadInt32();
                 getibylev = new int[getibylevCnt];
                 for(int i = 0;i< getibylevCnt;++i)
                     getibylev[i] = _reader.ReadInt32();
                 int mapsCnt = _reader.ReadInt32();
                 maps = new int[mapsCnt];
                 for(int i = 0;i< mapsCnt;++i)
                     maps[i] = _reader.ReadInt32();
                 icon = _reader.ReadString();
                 rank = _reader.ReadInt32();
                 rankmax = _reader.ReadInt32();
                 rankmin = _reader.ReadInt32();
            }
        }

        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public RankConfig()
        {
            byte[] bts = LoaderManager.LoadConfigFile(kConfigfile);
            // A missing file leaves the map empty, so lookups return null and Keys and Values are
            // empty.
            if (bts == null)
                return;

            LitEngine.IO.AESReader read = new LitEngine.IO.AESReader(bts);
            // The data starts with an Int32 row count; a duplicate id makes mMaps.Add throw.
            int cnt = read.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                ConfigData cfg = new ConfigData(read);
                mMaps.Add(cfg.id, cfg);
            }
            read.Close();
        }

        public   ConfigData this[int _id] {
            get {
                // Unknown ids return null rather than throwing.
                if (!mMaps.ContainsKey(_id)) return null;
                return mMaps[_id];
            }
        }
        
        public List<int> Keys
        {
            get
            {
                // Keys and Values build a new list on every call, so callers can change it without
                // touching mMaps; order follows dictionary enumeration.
                return new List<int>(mMaps.Keys);
            }
        }

        public List<ConfigData> Values
        {
            get
            {
                return new List<ConfigData>(mMaps.Values);
            }
        }
    }
}
