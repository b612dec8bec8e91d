/*
 * Loads CarConfig.bytes into a dictionary keyed by car id when built. The format is an Int32
 * count, then four strings per record: id as text, model name, trail name and skid name. A missing
 * file leaves the dictionary empty. Any exception is logged and ends the load, keeping the records
 * read so far.
 */
using System.Collections.Generic;
using System.IO;
using LitEngine;

public class ExcelCarConfig {
	public static int sStartLine = 3;
	public class CarConfig
    {
		public int id;              //id
		public string e_car_b_name; //模型名称
		public string e_car_sp_name;//拖尾
		public string e_car_skid_name;//轨迹名称
    }
	private Dictionary<int, CarConfig> mDic = new Dictionary<int,CarConfig>();
	//打开文件
	public ExcelCarConfig()
	{
		MemoryStream ms = null;
		try {
			byte [] _dataByte = LoaderManager.LoadConfigFile("CarConfig.bytes");
			if (_dataByte == null)
			{
				return;
			}
			ms = new MemoryStream(_dataByte);
			BinaryReader reader = new BinaryReader(ms);
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				CarConfig tconf = new CarConfig();
				tconf.id = int.Parse(reader.ReadString());
				tconf.e_car_b_name = reader.ReadString();
				tconf.e_car_sp_name = reader.ReadString();
				tconf.e_car_skid_name = reader.ReadString();
				// A duplicate id throws here and ends the load at that record.
				mDic.Add(tconf.id, tconf);
			}
			reader.Close();
			ms.Close();
		}
		catch (System.Exception ex)
		{
			DLog.LogError("Exception: " + ex.Message);
			if (ms != null)
			{
				ms.Close();
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public CarConfig GetCarConfig(int id) {
		if(!mDic.ContainsKey(id))
        {
            return null;
        }
		return mDic[id];
	}
	public List<int> Keys
	{
		get 
		{
			// Keys and Values each return a new list on every call.
			return new List<int>(mDic.Keys);
		}
	}

	public List<CarConfig> Values
	{
		get 
		{
			return new List<CarConfig>(mDic.Values);
		}
	}
	
}
