/// 配置 CarRuningConfig 自动生成用于读取
/// Date: 2019-01-13 17:11:34

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// CarRuningConfig 成员内容描述
    /// <summary>
    public class CarRuningConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile. The bytes it returns feed the
        /// constructor below.
        /// </summary>
        public const string kConfigfile = "CarRuningConfig.bytes";
        /// <summary>
        /// Rows keyed by their id field, filled in the constructor.
        /// </summary>
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public CarRuningConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // With no file the table stays empty and every indexer lookup returns null, which
            // callers must handle.
            if (_bytes == null)
            {
                return;
            }

            AESReader reader = new AESReader(_bytes);

            // The layout is an int row count, then that many rows read one after another by
            // ConfigData from the same reader position. For example, a count of 3 runs the loop
            // three times and consumes three rows.
            int iLength = reader.ReadInt32();
            for(int i=0; i<iLength; ++i)
            {
                ConfigData temp = new ConfigData(reader);
                // Two rows with the same id make Dictionary.Add throw ArgumentException, and the
                // constructor ends there.
                mMaps.Add(temp.id, temp);
            }

            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Missing ids return null instead of throwing.
                if( !mMaps.ContainsKey(_id) )
                {
                    return null;
                }
                return mMaps[_id];
            }
        }

        public List<int> Keys
        {
            // Copies the keys into a new list on each call, so callers can sort or edit it freely.
            get { return new List<int>(mMaps.Keys); }
        }

        public List<ConfigData> Values
        {
            // Values is likewise a fresh list on each call.
            get { return new List<ConfigData>(mMaps.Values); }
        }

        
         /// <summary>
         /// One row of the table. All fields are readonly and are set once by the constructor from
         /// the reader.
         /// </summary>
         public class ConfigData
         {
            public readonly int id;
            public readonly int max_g_num;
            public readonly float[] g_sp;
            public readonly float[] add_sp;
            public readonly float max_sp;
            public readonly float rot_l_sp_p;
            public readonly float max_a;
            public readonly float sr_sp;
            public readonly float sr_rst_sp;
            public readonly float h_sp_max_a;
            public readonly float h_sp_st_p;
            public readonly float sf_a_st_t;
            public readonly float sf_max_a_t;
            public readonly float sf_min_sp;
            public readonly float sf_max_a;
            public readonly float sf_max_a_stof;
            public readonly float sf_l_sp_a_p;
            public readonly float sf_auto_rst_a;
            public readonly float sf_sr_rst_sp;
            public readonly float sf_re_gd_t_min;
            public readonly float sf_re_gd_t_max;
            /// <summary>
            ///  车的转弯速率
            /// <summary>
            public readonly float turn_pos;
            /// <summary>
            ///  地面摩擦力系数
            /// <summary>
            public readonly float power_a;
            /// <summary>
            ///  空气摩擦力系数
            /// <summary>
            public readonly float powerair;
            /// <summary>
            ///  角速度衰减系数
            /// <summary>
            public readonly float maxav;
            /// <summary>
            /// 质量kg
            /// <summary>
            public readonly float mass;
            /// <summary>
            /// 氮气ID
            /// <summary>
            public readonly int nitrogenid;
            /// <summary>
            /// 氮气持续时间
            /// <summary>
            public readonly float nitrogentime;
            /// <summary>
            /// Reads one row in exactly the file's field order. Reordering, adding or removing a
            /// read here without matching the file shifts every later value.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                max_g_num = _reader.ReadInt32();
                // Each array is an int length followed by that many floats. The lengths of g_sp
                // and add_sp come from the file alone, independent of max_g_num.
                int readArrylengthg_sp = _reader.ReadInt32();
                g_sp = new float[readArrylengthg_sp];
                for(int i = 0; i < readArrylengthg_sp; ++i)
                { 
                    g_sp[i] = _reader.ReadSingle();
                }
                int readArrylengthadd_sp = _reader.ReadInt32();
                add_sp = new float[readArrylengthadd_sp];
                for(int i = 0; i < readArrylengthadd_sp; ++i)
                { 
                    add_sp[i] = _reader.ReadSingle();
                }
                // From here up to nitrogenid the row is a fixed run of single-precision values,
                // each read with ReadSingle.
                max_sp = _reader.ReadSingle();
                rot_l_sp_p = _reader.ReadSingle();
                max_a = _reader.ReadSingle();
                sr_sp = _reader.ReadSingle();
                sr_rst_sp = _reader.ReadSingle();
                h_sp_max_a = _reader.ReadSingle();
                h_sp_st_p = _reader.ReadSingle();
                sf_a_st_t = _reader.ReadSingle();
                sf_max_a_t = _reader.ReadSingle();
                sf_min_sp = _reader.ReadSingle();
                sf_max_a = _reader.ReadSingle();
                sf_max_a_stof = _reader.ReadSingle();
                sf_l_sp_a_p = _reader.ReadSingle();
                sf_auto_rst_a = _reader.ReadSingle();
                sf_sr_rst_sp = _reader.ReadSingle();
                sf_re_gd_t_min = _reader.ReadSingle();
                sf_re_gd_t_max = _reader.ReadSingle();
                turn_pos = _reader.ReadSingle();
                power_a = _reader.ReadSingle();
                powerair = _reader.ReadSingle();
                maxav = _reader.ReadSingle();
                mass = _reader.ReadSingle();
                // nitrogenid is the only integer among the trailing fields. Reading it as a float
                // would misread both it and the value after it.
                nitrogenid = _reader.ReadInt32();
                nitrogentime = _reader.ReadSingle();
            }
        }

    }
}
