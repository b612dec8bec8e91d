/// 配置 GuideConfig 自动生成用于读取
/// Date: 2019-07-10 15:23:41

using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;

namespace ScriptProject.Config
{
    /// <summary>
    /// GuideConfig 成员内容描述
    /// <summary>
    public class GuideConfig : ConfigBase
    {
        /// <summary>
        /// File name passed to LoaderManager.LoadConfigFile to fetch this table's bytes.
        /// </summary>
        public const string kConfigfile = "GuideConfig.bytes";
        protected Dictionary<int, ConfigData> mMaps = new Dictionary<int, ConfigData>();

        public GuideConfig()
        {
            byte[] _bytes = LoaderManager.LoadConfigFile(kConfigfile);
            // With no file the table stays empty and every guide lookup returns null.
            if (_bytes == null)
            {
                return;
            }

            AESReader reader = new AESReader(_bytes);

            // An int row count leads the data. The loop then reads that many rows back to back
            // through ConfigData.
            int iLength = reader.ReadInt32();
            for(int i=0; i<iLength; ++i)
            {
                ConfigData temp = new ConfigData(reader);
                // Duplicate guide ids make Dictionary.Add throw ArgumentException.
                mMaps.Add(temp.id, temp);
            }

            reader.Close();
        }

        public ConfigData this[int _id]
        {
            get
            {
                // Unknown ids return null instead of throwing. This includes any nextguide value
                // with no matching row.
                if( !mMaps.ContainsKey(_id) )
                {
                    return null;
                }
                return mMaps[_id];
            }
        }

        public List<int> Keys
        {
            // A new copy of the keys on each call.
            get { return new List<int>(mMaps.Keys); }
        }

        public List<ConfigData> Values
        {
            get { return new List<ConfigData>(mMaps.Values); }
        }

        
         /// <summary>
         /// One guide row. All fields are readonly and are filled once by the constructor.
         /// </summary>
         public class ConfigData
         {
            /// <summary>
            /// id
            /// <summary>
            public readonly int id;
            /// <summary>
            /// guidevalue类型
            /// <summary>
            public readonly int guidevaluetype;
            /// <summary>
            /// 条件值
            /// <summary>
            public readonly int value;
            /// <summary>
            /// 触发类型
            /// <summary>
            public readonly int guidetype;
            /// <summary>
            /// 最大显示次数
            /// <summary>
            public readonly int showcount;
            /// <summary>
            /// 动作图名
            /// <summary>
            public readonly string[] resnames;
            /// <summary>
            /// 目标名
            /// <summary>
            public readonly string targetName;
            /// <summary>
            /// 锚点(TopLeft:0,0；TopCenter:0.5,0;TopRight:1,0;LeftCenter:0,0.5;Center:0.5,0.5;RightCenter:1,0.5;BottomLeft:0,1;BottomCenter:0.5,1;BottomRight:1,1)
            /// <summary>
            public readonly string anchoredPosition;
            /// <summary>
            /// 显示时间（图片不需要时间，保留最大时间）
            /// <summary>
            public readonly float maxtime;
            /// <summary>
            /// 点击间隔
            /// <summary>
            public readonly float clickinterval;
            /// <summary>
            /// 是否使用时间间隔消失
            /// <summary>
            public readonly bool isapusetime;
            /// <summary>
            /// 下一个引导id
            /// <summary>
            public readonly int nextguide;
            /// <summary>
            /// Reads one row in the file's exact order. A changed read shifts every later field and
            /// row.
            /// </summary>
            public ConfigData(AESReader _reader)
            {
                id = _reader.ReadInt32();
                guidevaluetype = _reader.ReadInt32();
                value = _reader.ReadInt32();
                guidetype = _reader.ReadInt32();
                showcount = _reader.ReadInt32();
                // resnames is an int count followed by that many strings. A count of 0 yields an
                // empty array, not null.
                int readArrylengthresnames = _reader.ReadInt32();
                resnames = new string[readArrylengthresnames];
                for(int i = 0; i < readArrylengthresnames; ++i)
                { 
                    resnames[i] = _reader.ReadString();
                }
                targetName = _reader.ReadString();
                // anchoredPosition is kept as the raw string, and nothing in this class parses it
                // into numbers.
                anchoredPosition = _reader.ReadString();
                maxtime = _reader.ReadSingle();
                clickinterval = _reader.ReadSingle();
                // isapusetime is read with ReadBoolean, so the file stores it as a boolean rather
                // than an int.
                isapusetime = _reader.ReadBoolean();
                // nextguide is only stored as an int. Nothing here checks that a row with that id
                // exists.
                nextguide = _reader.ReadInt32();
            }
        }

    }
}
