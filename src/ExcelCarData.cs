/*
 * Loads CarData.bytes into a dictionary of CarData keyed by id when built. The file holds an Int32
 * count, then records that AddCarData parses in a fixed field order. A missing file leaves the
 * dictionary empty. Any exception is logged and ends the load, keeping the records already added.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CarSpace;
using LitEngine;

public class ExcelCarData {
	public static int sStartLine = 3;
	private Dictionary<int, CarData> mDic = new Dictionary<int,CarData>();
	private string fileName = "CarData.xls";
	//打开文件
	public ExcelCarData() {
		MemoryStream ms = null;
		try {
			byte [] _dataByte = LoaderManager.LoadConfigFile("CarData.bytes");
			if (_dataByte == null)
			{
				return;
			}
			ms = new MemoryStream(_dataByte);
			BinaryReader reader = new BinaryReader(ms);
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				// Each call reads exactly one record; a short file throws EndOfStreamException,
				// which is caught below.
				AddCarData(reader);
			}
			reader.Close();
			ms.Close();
		}
		catch (System.Exception ex)
		{
			// Catches parse errors, short gear lists and duplicate ids alike; records read before
			// the failure stay.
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
	public CarData GetCarData(int id) {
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
			// Returns a new copy on each call, so changing the list does not change the
			// dictionary.
			return new List<int>(mDic.Keys);
		}
	}

	public List<CarData> Values
	{
		get 
		{
			return new List<CarData>(mDic.Values);
		}
	}
	
	/// <summary>
	/// Reads one record's strings in the order of the CarData fields; mPowera and mPowerair are not
	/// in the record and stay 0.
	/// </summary>
	private void AddCarData(BinaryReader _reader)
	{
        CarData cardata = new CarData();
		// Every number is stored as text; decimals always use a dot, whatever the device locale.
		cardata.mId = int.Parse(_reader.ReadString());
		cardata.mMaxGearNumber = int.Parse(_reader.ReadString());
		// Both arrays are sized by the gear count just read, so the lists below must have at least
		// that many entries.
		cardata.mGearSpeeds = new float[cardata.mMaxGearNumber];
		cardata.mAddSpeeds = new float[cardata.mMaxGearNumber];
		#region 档位
		// A comma-separated list; with 6 gears, "10,20,35,50,70,90" fills mGearSpeeds[0..5]. Fewer
		// entries throw IndexOutOfRangeException, and extra ones are ignored.
		string[] nGearSpeedArray = _reader.ReadString ().Split (',');
		for (int i = 0; i < cardata.mMaxGearNumber; i++) {
			cardata.mGearSpeeds[i] = float.Parse(nGearSpeedArray[i], CultureInfo.InvariantCulture);
		}
		#endregion

		// Same layout as the gear speeds, one value per gear.
		string[] nAddSpeedArray = _reader.ReadString ().Split (',');

        for (int i = 0; i < cardata.mMaxGearNumber; i++) {
            cardata.mAddSpeeds[i] = float.Parse(nAddSpeedArray[i], CultureInfo.InvariantCulture);
        }
		#region 车技能

		// From here each scalar is its own string in the stream.
		cardata.mMaxSpeed = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mRotLoseSpeedPart = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mMaxAngle = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mSteerSpeed = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mSteerRestSpeed = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mHightSpeedMaxAngle = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mHightSpeedStartPart = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		#endregion

		#region 车漂移
		cardata.mShiftAngleStartTime = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mShiftToMaxAngleTime = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mShiftMiniSpeed = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mShiftMaxAngle = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mShiftMaxAngleOfSpeedToForward = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mForwarAnglePartOfShift = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mAutoShiftAngle = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mShiftSteerRestSpeed = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mReShiftGoodTimeMin = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		cardata.mReShiftGoodTimeMax = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		#endregion

		cardata.mTurnLength = float.Parse(_reader.ReadString(), CultureInfo.InvariantCulture);
		// A repeated id throws, which ends loading in the constructor's catch.
		mDic.Add(cardata.mId, cardata);

	}
}
