/*
 * Serializable tuning values for one car: gears, top speed, steering and drift. ExcelCarData fills
 * every field except mPowera and mPowerair, which stay 0 unless set elsewhere; the other initial
 * values apply only to instances built without it.
 */
namespace CarSpace {
	[System.Serializable]
    public class CarData {
		public int mId;
		public int mMaxGearNumber = 6;
		/// <summary>
		/// When loaded by ExcelCarData, this and mAddSpeeds have exactly mMaxGearNumber entries.
		/// </summary>
		public float[] mGearSpeeds;
		public float[] mAddSpeeds;
		public float mMaxSpeed = 10;
		public float mRotLoseSpeedPart = 0.3f;
		public float mMaxAngle = 90;
		public float mSteerSpeed = 5;
		public float mSteerRestSpeed = 5;
		public float mHightSpeedMaxAngle = 90;
		public float mHightSpeedStartPart = 0.7f;

		public float mShiftAngleStartTime = 0;
		public float mShiftToMaxAngleTime = 100;
		public float mShiftMiniSpeed = 4;
		public float mShiftMaxAngle = 140;
		public float mShiftMaxAngleOfSpeedToForward = 90;
		public float mForwarAnglePartOfShift = 0.3f;
		public float mAutoShiftAngle = 130;
		public float mShiftSteerRestSpeed = 1;
		public float mReShiftGoodTimeMin = 0;
		public float mReShiftGoodTimeMax = 1;
		public float mTurnLength;
		public float mPowera;
		public float mPowerair;
	}
}
