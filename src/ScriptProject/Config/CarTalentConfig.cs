/// 配置 CarTalentConfig 自动生成用于读取
/// Date: 2019-07-09 16:11:32

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// CarTalentConfig 成员内容描述
    /// <summary>
    public class CarTalentConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "CarTalentConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public CarTalentConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // No file means an empty table. Lookups then return null rather than the constructor
            // failing.
            if (_bytes == null)
            {
                return;
            }

            AESReader reader = new AESReader(_bytes);

            // The data starts with an int row count, after which ConfigData reads each row in turn
            // from the same reader.
            int iLength = reader.ReadInt32();
            for(int i=0; i<iLength; ++i)
            {
                ConfigData temp = new ConfigData(reader);
                // A duplicate id throws ArgumentException from Dictionary.Add and stops the load.
                mMaps.Add(temp.id, temp);
            }

            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids yield null, so callers must check before use.
                if( !mMaps.ContainsKey(_id) )
                {
                    return null;
                }
                return mMaps[_id];
            }
        }

        public List<int> Keys
        {
            // Each call builds a new list, so edits by the caller leave the table unchanged.
            get { return new List<int>(mMaps.Keys); }
        }

        public List<ConfigData> Values
        {
            get { return new List<ConfigData>(mMaps.Values); }
        }

        
         public class ConfigData
         {
            /// <summary>
            /// talentid
            /// <summary>
            public readonly int id;
            /// <summary>
            /// 图片名
            /// <summary>
            public readonly string spritename;
            /// <summary>
            /// 天赋名称
            /// <summary>
            public readonly int talentnameid;
            /// <summary>
            /// 天赋类型
            /// <summary>
            public readonly int talenttype;
            /// <summary>
            /// 天赋等级
            /// <summary>
            public readonly int talentlevel;
            /// <summary>
            /// 天赋属性加成数值
            /// <summary>
            public readonly float talentvalue;
            /// <summary>
            /// 天赋属性挂钩车体属性数值
            /// <summary>
            public readonly float talentcoefficient;
            /// <summary>
            /// 天赋属性上限
            /// <summary>
            public readonly float talentmaxvalue;
            /// <summary>
            /// Reads one row in the file's exact field order. A read that is added, dropped or
            /// swapped here misaligns all remaining rows.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                spritename = _reader.ReadString();
                // talentnameid arrives as an int, not a string, so it is read with ReadInt32.
                talentnameid = _reader.ReadInt32();
                talenttype = _reader.ReadInt32();
                talentlevel = _reader.ReadInt32();
                // The last three fields are single-precision floats, each read with ReadSingle to
                // keep the position aligned.
                talentvalue = _reader.ReadSingle();
                talentcoefficient = _reader.ReadSingle();
                talentmaxvalue = _reader.ReadSingle();
            }
        }

    }
}
