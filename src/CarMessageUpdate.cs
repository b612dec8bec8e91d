/*
 * Drives a car's race HUD: speed, lap, rank, power bar and every player's icon on the progress
 * bar, all read from mCarctl and the cars in playersIcons. Awake builds an UpdateObject whose
 * callback is UpdateMessage; OnEnable adds it to the game update list, and OnDisable and OnDestroy
 * remove it, so the HUD refreshes only while enabled. UpdateMessage does nothing until mUIInit is
 * true and mCarctl is set. It then throttles its work: speed and top text every 0.5 s, progress
 * icons every 0.2 s, and the power bar only while the car drifts or stays airborne too long.
 */
using LitEngine.UpdateSpace;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CarMessageUpdate : MonoBehaviour {
    public Image ileageBar;
    public Transform selfIcon;
    public RectTransform ileageMapBar;
    /// <summary>
    /// Width of the progress bar in UI units; icons spread across it, centred on mapBarPos.x.
    /// </summary>
    public float maxIleageBarLenght;
    public PlayerIleageIcon[] playersIcons;
    /// <summary>
    /// Total race distance; a car's Ileage divided by this gives its progress from 0 to 1.
    /// </summary>
    public float allileage;
    protected const float ileageBarUpdateTime = 0.2f;
    protected float ileageTimer = 0;
    public Text Srecount { get; set; }
    public Text Pos { get; set; }
    public Text Lap { get; set; }
    public Text Speed { get; set; }
    public Text EndTimer { get; set; }

    public Transform SpeedObj { get; set; }
    public Transform EndNumObj { get; set; }

    public GameObject powerEffect { get; set; }
    public Image PowerBar { get; set; }
    public Image[] PowerTag { get; set; }
    /// <summary>
    /// Whole km/h, then two-digit hundredths drawn in a smaller size tag.
    /// </summary>
    private const string kSpeedstr = "{0}.<size=25>{1:d2}</size>  km/h";
    private const string kLeftTopstr = "{0}  /  {1}";

    public int mMaxcircle;
    public int mPlayerCount;
    /// <summary>
    /// Starts at -1 so the first UpdateTopText always writes the lap text. mNowRank below works the
    /// same way.
    /// </summary>
    protected int mNowcircle = -1;
    protected int mNowRank = -1;
    /// <summary>
    /// Starts at -1 so the first UpdatePowerBar always sets the tags and the effect.
    /// </summary>
    public int mPowLevel = -1;
    public bool mUIInit;
    protected const float mMaxUpdatePlayer = 0.5f;
    /// <summary>
    /// Starts at 1, above the 0.5 s period, so the first UpdateMessage refreshes speed and text at
    /// once.
    /// </summary>
    protected float mUpdatePlayerDateTimer = 1;
    private float updateDeltaTime;

    protected UpdateObject mUpdateobj;
    private void Awake() {
        mUpdateobj = new UpdateObject("CarMessageUpdate", UpdateMessage);
        mUpdateobj.MaxTime = 0;
        mUpdateobj.Owner = LitEngine.GameUpdateManager.Instance.UpdateList;
    }

    public CarControl mCarctl;
    public Vector3 mapBarPos = Vector2.zero;
    protected Vector2 iconApw = Vector2.zero;
    /// <summary>
    /// Clears the cached rank and power level so the refresh below rewrites them even if the values
    /// did not change.
    /// </summary>
    public void Rest() {
        mNowRank = -1;
        mPowLevel = -1;
        // Zeroed so the next periodic refresh comes a full 0.5 s after the immediate one here.
        mUpdatePlayerDateTimer = 0f;

        if (!mUIInit || mCarctl == null) return;

        UpdatePlayerDate();
        UpdatePowerBar();
    }

    protected void UpdateMessage() {
        if (!mUIInit || mCarctl == null) return;

        updateDeltaTime = Time.deltaTime;
        mUpdatePlayerDateTimer += updateDeltaTime;

        if (mUpdatePlayerDateTimer > mMaxUpdatePlayer) {
            UpdatePlayerDate();
            mUpdatePlayerDateTimer = 0f;
        }

        // The power bar changes only while drifting (StartShift) or after AirTime passes
        // AirMaxTime, so it is not redrawn on other frames.
        if (mCarctl.StartShift || mCarctl.AirTime > mCarctl.AirMaxTime) {
            UpdatePowerBar();
        }
        ileageTimer += updateDeltaTime;
        if (ileageTimer > ileageBarUpdateTime) {
            UpdateIleageIcon();
            ileageTimer = 0;
        }
    }

    protected void UpdateIleageIcon() {
        for (int i = 0; i < mPlayerCount; i++) {
            // Example: Ileage 300 and allileage 1200 give part 0.25. With a bar length of 400 the
            // offset is 100, so x = mapBarPos.x + 100 - 200, which is 100 left of centre. The
            // clamp keeps icons inside the bar.
            float part = Mathf.Clamp01(playersIcons[i].Ctl.Ileage / allileage);
            float offset = part * maxIleageBarLenght;
            iconApw = playersIcons[i].Icon.anchoredPosition;
            iconApw.x = mapBarPos.x + offset - maxIleageBarLenght / 2;
            playersIcons[i].Icon.anchoredPosition = iconApw;
            // Only the player's own car also drives the fill bar.
            if (mCarctl.Equals(playersIcons[i].Ctl)) {
                ileageBar.fillAmount = part;
            }
        }
    }

    public void UpdatePowerBar() {
        PowerBar.fillAmount = mCarctl.NowPower / CarControl.MaxPower;
        // Counts how many whole steps of power are stored. Example: NowPower at 2.5 steps gives
        // level 2, so the first two of the three tags are shown. PowerTag needs at least three
        // entries.
        int level = (int)(mCarctl.NowPower / CarControl.StepMaxPower);
        if (level != mPowLevel) {
            mPowLevel = level;
            for (int i = 0; i < 3; i++) {
                Color c = PowerTag[i].color;
                if (i < mPowLevel)
                    c.a = 1;
                else
                    c.a = 0;
                PowerTag[i].color = c;
            }
            // The effect shows once at least one full step is stored.
            if (mPowLevel > 0) {
                powerEffect.SetActive(true);
            }
            else {
                powerEffect.SetActive(false);
            }
        }
    }

    protected void UpdatePlayerDate() {
	SetSpeed();
        UpdateTopText();
    }

    public void SetSpeed() {
        // Converts m/s to km/h. Example: 10.1 m/s gives about 36.36, shown as 36 and then 36 in
        // small digits.
        float speed = mCarctl.NowSpeed * 3.6f;
        int ispeed = (int)speed;
        int fspeed = (int)((speed - ispeed) * 100);
        Speed.text = string.Format(kSpeedstr, ispeed, fspeed);
    }

    public void UpdateTopText() {
        if (mNowcircle != mCarctl.CircleNumber) {
            mNowcircle = mCarctl.CircleNumber;
            // CircleNumber counts from 0, so the lap shown is one higher. It is capped so that
            // after the last lap it reads "3 / 3", not "4 / 3".
            int ncir = mNowcircle + 1;
            Lap.text = string.Format(kLeftTopstr, ncir > mMaxcircle ? mMaxcircle : ncir, mMaxcircle);
        }
        if (mNowRank != mCarctl.NowRank) {
            mNowRank = mCarctl.NowRank;
            // Shows the rank over the player count, e.g. "2 / 6".
            Pos.text = string.Format(kLeftTopstr, mNowRank, mPlayerCount);
        }
    }

    /// <summary>
    /// A null or empty string hides the start countdown label; any other text is set and the label
    /// is shown.
    /// </summary>
    public void SetStartCount(string _t) {
        if (string.IsNullOrEmpty(_t)) {
            if (Srecount.gameObject.activeInHierarchy) {
	        Srecount.gameObject.SetActive(false);
            }
        } else {
            Srecount.text = _t;
            if (!Srecount.gameObject.activeInHierarchy) {
                Srecount.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Works like SetStartCount, but the text goes into EndTimer while EndNumObj is shown or
    /// hidden.
    /// </summary>
    public void SetEndCount(string _t) {
        if (string.IsNullOrEmpty(_t)) {
	        if (EndNumObj.gameObject.activeInHierarchy) {
            EndNumObj.gameObject.SetActive(false);
	    }
        } else {
            EndTimer.text = _t;
            if (!EndNumObj.gameObject.activeInHierarchy) {
                EndNumObj.gameObject.SetActive(true);
            }
        }
    }

    protected virtual void RegUpdates() {
        if (mUpdateobj != null) {
            mUpdateobj.RegToOwner();
        }
    }

    protected virtual void UnRegUpdates() {
        if (mUpdateobj != null) {
            mUpdateobj.UnRegToOwner();
        }
    }
    protected virtual void OnEnable() {
        RegUpdates();
    }

    protected virtual void OnDisable() {
        UnRegUpdates();
    }

    protected virtual void OnDestroy() {
        UnRegUpdates();
    }

    /// <summary>
    /// Pairs a HUD icon with the car whose Ileage positions it on the progress bar.
    /// </summary>
    public class PlayerIleageIcon {
        public RectTransform Icon;
        public CarBase Ctl;
        public PlayerIleageIcon(RectTransform newIcon, CarBase newCtl) {
            Icon = newIcon;
            Ctl = newCtl;
        }
    }
}
