/*
 * Shows one car on a talent screen: a spinning model on the left, one talent row per talent on the
 * right, and a status panel marking the car as in use, owned or locked with its unlock cost.
 * ShowCarTalent drives it all: it swaps the model, rebuilds the rows from CarInfoConfig and the
 * player's CarsData, then updates the status panel. carpoint must be set, for example by
 * SetCarPoint, before a car is shown. The sprite atlas loaded in the constructor feeds both talent
 * icons and unlock icons.
 */
using UnityEngine;
using UnityEngine.UI;

using LitEngine;
using ScriptProject.Config;
using ScriptProject.Player;
using DG.Tweening;
using ScriptProject.Car;

namespace ScriptProject.Talent
{
    public class CarTalentUI : BaseObject
    {
        public Transform carshow;
        /// <summary>
        /// Parent of the status children named "1" (in use), "2" (owned) and "3" (locked) that
        /// UpdateState toggles; when null, status updates are skipped.
        /// </summary>
        public Transform caestatus;
        //左侧的位置点
        public Transform carpoint;
        //右侧的天赋容器
        public Transform talentview;
        //天赋模板
        public Transform talenttemp;
        //车子名字text
        public Text carname;
        //天赋bar的填充值 Image
        public string talentBarName;
        //天赋图标
        public string talentIcon;
        //天赋名称
        public string talentName;

        protected Transform nowCar;
        protected SpriteArray sprites;
        protected const string spritesname = "ui_sprite_talent.prefab";
        /// <summary>
        /// Id of the car shown before the current one, kept so LoadCar can release that prefab
        /// after the new one is placed; -1 means there is nothing to release.
        /// </summary>
        protected int lastCarId = -1;

        public CarTalentUI()
        {
            sprites = ((GameObject)LoadAsset(spritesname)).GetComponent<SpriteArray>();
            nowCarId = -1;
        }

        public int nowCarId { get; private set; }

        //左侧车子存在的锚点
        public void SetCarPoint(Transform _parentPoint)
        {
            carpoint = new GameObject("point").transform;
            carpoint.SetParent(_parentPoint);
            carpoint.localScale = new Vector3(1f,1f,1f);
            carpoint.localPosition = Vector3.zero;
            carpoint.localRotation = Quaternion.identity;

            // Spins the anchor, and the car on it, one full turn around local Y every 8 seconds at
            // constant speed, forever; incremental loops keep adding 360 degrees instead of
            // snapping back.
            carpoint.DORotate(new Vector3(0, 360, 0), 8f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }

        private void ClearTalent()
        {
            int count = talentview.childCount;
            // Walks backward so destroying a child never shifts the indices still to visit.
            for (int i = count - 1; i >= 0; i--)
            {
                Transform child = talentview.GetChild(i);
                GameObject.DestroyImmediate(child.gameObject);
            }
        }

        #region 显示车子的天赋
        public void ShowCarTalent(int _carid)
        {

            // 0 and -1 mean no car, so the current display is left untouched.
            if (_carid == 0 || _carid == -1) return;
            lastCarId = nowCarId;
            nowCarId = _carid;
            LoadCar();
            ClearTalent();

            // A null entry is handled as a car the player does not own: talent bars fall back to
            // config defaults and the status shows locked.
            CarPropertie propertie = PlayerData.CarsData[nowCarId];

            //ui
            CarInfoConfig.ConfigData cfg = AppMain.Get<ConfigManager>().Get<CarInfoConfig>()[nowCarId];
            if (carname != null)
            {
                carname.text = cfg.name;
            }
            foreach (int talent in cfg.talents)
            {
                CreatTalentObject(talent, propertie == null ? null : propertie.GetTalent(talent));
            }
            UpdateState(propertie, cfg);
        }

        private Transform CreatTalentObject(int _talentid, CarTalentData _talentData)
        {
            Transform t = GameObject.Instantiate(talenttemp);
            t.SetParent(talentview);
            t.localScale = new Vector3(1, 1, 1);
            t.gameObject.SetActive(true);
            t.gameObject.name = _talentid.ToString();

            CarTalentConfig.ConfigData cfg = AppMain.Get<ConfigManager>().Get<CarTalentConfig>()[_talentid];

            // Each child path (bar, icon, name) is optional; an empty string skips that part of
            // the row.
            if (!string.IsNullOrEmpty(talentBarName))
            {
                Image barImage = t.Find(talentBarName).GetComponent<Image>();
                //数据
                float value = _talentData == null ? cfg.talentvalue : _talentData.value;
                float maxValue = cfg.talentmaxvalue;

                // Fill is the value as a fraction of the config maximum, clamped to 0..1: value 3
                // with max 10 gives 0.3, and value 12 gives 1.
                barImage.fillAmount = Mathf.Clamp01(value / maxValue);
            }

            if (!string.IsNullOrEmpty(talentIcon))
            {
                Image iconImage = t.Find(talentIcon).GetComponent<Image>();
                iconImage.sprite = sprites[cfg.spritename];
            }

            if (!string.IsNullOrEmpty(talentName))
            {
                Text text = t.Find(talentName).GetComponent<Text>();
                text.text = AppMain.Get<ConfigManager>().Get<LanguageConfig>()[cfg.talentnameid].context;
            }

            return t;
        }

        //车子资源
        private void LoadCar()
        {
            Transform lastCar = nowCar;
            string pfbName = CarPlayer.GetCarPfbName(nowCarId);
            nowCar = GameObject.Instantiate((GameObject)LoaderManager.LoadAsset(pfbName)).transform;
            nowCar.SetParent(carpoint);
            nowCar.localPosition = Vector3.zero;
            nowCar.localRotation = Quaternion.identity;
            nowCar.localScale = new Vector3(1,1,1);
            Helper.SetLayer(nowCar, 5);
            ReleaseCarPfb(lastCarId, lastCar);
        }
        #endregion

        private void UpdateState(CarPropertie _propertie, CarInfoConfig.ConfigData _cfg)
        {
            if (caestatus == null) return;

            Transform usingState = caestatus.Find("1");
            Transform ownedState = caestatus.Find("2");
            Transform lockedState = caestatus.Find("3");

            // The states exclude each other: no player data means locked, a match with the
            // player's selected car id means in use, and anything else means owned.
            if (_propertie == null)
            {
                usingState.gameObject.SetActive(false);
                ownedState.gameObject.SetActive(false);
                lockedState.gameObject.SetActive(true);
                SetLockType(lockedState, _cfg);
            }
            else if (_propertie.id == PlayerData.Player.Carid)
            {
                usingState.gameObject.SetActive(true);
                ownedState.gameObject.SetActive(false);
                lockedState.gameObject.SetActive(false);
            }
            else
            {
                usingState.gameObject.SetActive(false);
                ownedState.gameObject.SetActive(true);
                lockedState.gameObject.SetActive(false);
            }
        }

        private void SetLockType(Transform _trans, CarInfoConfig.ConfigData _cfg)
        {
            Text numText = _trans.Find("btnunlock/numtext").GetComponent<Text>();
            Image icon = _trans.Find("btnunlock/icon").GetComponent<Image>();
            icon.sprite = sprites[_cfg.exchangeicon];

            bool isEnough = false;
            ExchangeType type = (ExchangeType)_cfg.exchangetype;
            // Only the star exchange type is checked against player data; for any other type
            // isEnough stays false, so the cost always shows red.
            if (type == ExchangeType.kUseStars)
            {
                isEnough = PlayerData.Pve.AllStarsCount >= _cfg.exchangevalue;
            }

            if (!isEnough)
            {
                // Needing 25 stars with 20 collected shows <color=#ff0000>25</color>; with 25 or
                // more collected it shows a plain 25.
                numText.text = string.Format("<color=#ff0000>{0}</color>", _cfg.exchangevalue.ToString());
            }
            else
            {
                numText.text = _cfg.exchangevalue.ToString();
            }
        }

        /// <summary>
        /// Redraws only the status panel from fresh player data, leaving the model and talent rows
        /// alone; nowCarId must already hold an id set by ShowCarTalent.
        /// </summary>
        public void ResetState()
        {
            CarPropertie propertie = PlayerData.CarsData[nowCarId];
            CarInfoConfig.ConfigData cfg = AppMain.Get<ConfigManager>().Get<CarInfoConfig>()[nowCarId];
            UpdateState(propertie, cfg);
        }

        private void ReleaseCarPfb(int _id, Transform _car)
        {
            if (_id == -1) return;

            string pfbName = CarPlayer.GetCarPfbName(_id);
            if (_car != null)
            {
                GameObject.DestroyImmediate(_car.gameObject);
            }
            LoaderManager.ReleaseAsset(pfbName);
        }

        public override void Dispose()
        {
            ReleaseCarPfb(nowCarId, nowCar);
            base.Dispose();
        }
    }
}
