/*
 * Main career screen with two views: a list of chapters and, once a chapter is clicked, that
 * chapter's stages. Both lists reuse item objects: items are matched to config entries by index,
 * extra items are parked under a hidden pool node, and each item transform gets one wrapper object
 * in a dictionary that reads and sets its child widgets. An item's GameObject name holds its
 * config id, which the click handlers parse back to open a chapter's stages or to start a stage in
 * the PVE game state.
 */
using System;
using System.Collections.Generic;
using LitEngine.ScriptInterface;
using ScriptProject.Config;
using ScriptProject.Module;
using ScriptProject.Player;
using ScriptProject.State;
using UnityEngine;
using UnityEngine.UI;
using Transform = UnityEngine.Transform;
/// <summary>
/// 主界面
/// </summary>
public class UICareer : UIBase
{
    /// <summary>
    /// 大型章节
    /// </summary>
    /// 
    protected Transform MainGroup;
    /// <summary>
    /// In each group, Temp is an inactive template item, List is the scroll view content holding
    /// the visible items, and ListTemp is a hidden node that pools surplus items.
    /// </summary>
    protected Transform MainItemTemp;
    protected Transform MainList;
    protected Transform MainListTemp;

    /// <summary>
    /// 普通关卡
    /// </summary>
    protected Transform SecondGroup;
    protected Transform SecondItemTemp;
    protected Transform SecondList;
    protected Transform SecondListTemp;

    protected Text StarsCountText;

    /// <summary>
    /// Id of the chapter whose stages are currently built; it starts at -1, so the first chapter
    /// opened always builds its list.
    /// </summary>
    protected int NowMainId = -1;

    /// <summary>
    /// Wraps one chapter item: it finds the button and lock overlay once by fixed child names, then
    /// shows or hides the lock for each config.
    /// </summary>
    public class MainItemObject
    {
        public MainItemObject(Transform item)
        {
            transform = item;
            gameObject = transform.gameObject;

            BackButtonObject = transform.Find("back");
            LockObject = BackButtonObject.Find("close");

            BackButton = BackButtonObject.GetComponent<Button>();
            StarNumber = LockObject.Find("staricon").Find("starneednum").GetComponent<Text>();
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get; private set; }

        private Transform BackButtonObject;
        private Transform LockObject;

        private Button BackButton;

        private Text StarNumber;


        /// <summary>
        /// Old listeners are cleared first so that reattaching never stacks handlers; the handler
        /// receives this item's GameObject, whose name carries the chapter id.
        /// </summary>
        public void SetListener(Action<GameObject> newListener)
        {
            BackButton.onClick.RemoveAllListeners();
            BackButton.onClick.AddListener(() =>
             {
                 newListener(gameObject);
             });
        }

        public void SetMainGroupObj(PVEMainMapConfig.ConfigData newObjectConfig)
        {
            bool isUnLock = PlayerData.Pve.IsUnlockFirstLevelByConfig(newObjectConfig);
            // A locked chapter shows the close overlay, and its star-need text is emptied.
            if (!isUnLock)
            {
                LockObject.gameObject.SetActive(true);
                StarNumber.text = string.Empty;
            }
            else
            {
                LockObject.gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// 二级地图
    /// </summary>
    public class SecondItemObject
    {
        public SecondItemObject(Transform item)
        {
            transform = item;
            gameObject = transform.gameObject;

            BackButtonObject = transform.Find("back");
            LockObject = BackButtonObject.Find("lock");
            UnLockObject = BackButtonObject.Find("unlock");

            BackButton = BackButtonObject.GetComponent<Button>();

            StageNumber = BackButtonObject.Find("stagenum").GetComponent<Text>();
            StageName = BackButtonObject.Find("stagename").GetComponent<Text>();

            // There are exactly three aim slots, found as children aim0 to aim2 under the unlock
            // node; config typevalues needs at least three entries to fill them.
            Aims = new AimObject[3];
            for (int i = 0; i < 3; i++)
            {
                Aims[i] = new AimObject(UnLockObject.Find("aim" + i));
            }
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get; private set; }

        private Transform BackButtonObject;
        private Transform LockObject;
        private Transform UnLockObject;

        private AimObject[] Aims;

        private Button BackButton;

        private Text StageNumber;
        private Text StageName;

        private PVESecondMapConfig.ConfigData Config;

        public void SetListener(Action<GameObject> newListener)
        {
            BackButton.onClick.RemoveAllListeners();
            BackButton.onClick.AddListener(() =>
            {
                newListener(gameObject);
            });
        }

        public void SetSecondGroupObject(PVESecondMapConfig.ConfigData newObjectConfig)
        {
            Config = newObjectConfig;

            // The label joins the chapter id and the stage id with a dash, so mainpassid 2 and id
            // 15 give 2-15.
            StageNumber.text = string.Format("{0}-{1}", Config.mainpassid, Config.id);
            StageName.text = Config.name;

            // A locked stage shows only the lock node; an unlocked one shows its aims and their
            // star state.
            bool isUnLock = PlayerData.Pve.IsUnlockSecondLevelByConfig(newObjectConfig);
            if (!isUnLock)
            {
                LockObject.gameObject.SetActive(true);
                UnLockObject.gameObject.SetActive(false);
            }
            else
            {
                LockObject.gameObject.SetActive(false);
                UnLockObject.gameObject.SetActive(true);

                SetSecondObjectUnLockData(newObjectConfig.id);
            }
        }

        private void SetSecondObjectUnLockData(int secondId)
        {
            SecondLevel level = PlayerData.Pve.GetSecondLevel(secondId);
            // No saved level record means nothing has been earned yet, so every aim shows as not
            // got.
            if (level == null)
            {
                for (int i = 0; i < 3; i++)
                {
                    bool isGot = false;
                    Aims[i].Set(isGot, Config.typevalues[i]);
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    // Stars is a bit mask with bit i for aim i: Stars 5 (binary 101) marks aims 0
                    // and 2 as got and aim 1 as not got.
                    bool isGot = ((level.Stars >> i) & 0x1) == 1;
                    Aims[i].Set(isGot, Config.typevalues[i]);
                }
            }
        }

        public class AimObject
        {
            private Transform Got;
            private Transform NoGot;
            private Text AimValue;

            public AimObject(Transform aim)
            {
                transform = aim;
                gameObject = transform.gameObject;
                AimValue = transform.Find("aimvalue").GetComponent<Text>();

                Got = aim.Find("got");
                NoGot = aim.Find("notgot");
            }


            public GameObject gameObject { get; private set; }
            public Transform transform { get; private set; }

            /// <summary>
            /// Shows the aim's target value and switches on exactly one of the got and notgot
            /// markers.
            /// </summary>
            public void Set(bool isGot, int typeValue)
            {
                AimValue.text = typeValue.ToString();
                Got.gameObject.SetActive(isGot);
                NoGot.gameObject.SetActive(!isGot);
            }
        }
    }

    /// <summary>
    /// One wrapper per item transform, created the first time that transform is used and kept while
    /// it moves between the list and the pool.
    /// </summary>
    protected Dictionary<Transform, MainItemObject> MainItemCache =
        new Dictionary<Transform, MainItemObject>();

    protected Dictionary<Transform, SecondItemObject> SecondItemCache =
        new Dictionary<Transform, SecondItemObject>();

    public UICareer(UIInterface _parent) : base(_parent)
    {
    }

    /// <summary>
    /// Builds both groups and the star counter; this must run before OnEnable, which reads
    /// StarsCountText.
    /// </summary>
    protected void Awake()
    {

        InitMainGroup();
        InitSecondGroup();

        StarsCountText = transform.Find("staricon").Find("starnum").GetComponent<Text>();
    }

    private void OnDestroy()
    {
        SecondItemCache.Clear();
    }

    private void InitMainGroup()
    {
        MainGroup = transform.Find("missiongroup");
        MainItemTemp = MainGroup.Find("temp");
        MainList = MainGroup.Find("mainscrollview").Find("Viewport").Find("List");

        // Created under the group and kept inactive, so items parked here are hidden.
        MainListTemp = new GameObject("MainListTemp").transform;
        MainListTemp.SetParent(MainGroup);
        MainListTemp.gameObject.SetActive(false);

        // The template is hidden so it never shows as a list item; copies are switched on when
        // used.
        MainItemTemp.gameObject.SetActive(false);
    }

    private void InitSecondGroup()
    {
        SecondGroup = transform.Find("stagegroup");
        SecondItemTemp = SecondGroup.Find("temp");
        SecondList = SecondGroup.Find("mainscrollview").Find("Viewport").Find("List");

        SecondListTemp = new GameObject("SecondListTemp").transform;
        SecondListTemp.SetParent(SecondGroup);
        SecondListTemp.gameObject.SetActive(false);

        SecondItemTemp.gameObject.SetActive(false);
    }

    protected void OnEnable()
    {
        StarsCountText.text = PlayerData.Pve.AllStarsCount.ToString();
        // Each enable rebuilds the chapter list and returns to the chapter view.
        ShowMainGroup();
    }

    private void RefreshMainGroupData()
    {
        PVEMainMapConfig configs = AppMain.Get<ConfigManager>().Get<PVEMainMapConfig>();
        List<PVEMainMapConfig.ConfigData> datas = configs.Values;

        int count = datas.Count;
        int childCount = MainList.childCount;

        for (int i = 0; i < count; i++)
        {
            Transform child = childCount > i ? MainList.GetChild(i) : null;

            //复用处理
            if (child == null)
            {
                // A missing item comes from the pool if the pool has any, otherwise from a new
                // copy of the template.
                child = MainListTemp.childCount > 0 ?
                    MainListTemp.GetChild(0) :
                    GameObject.Instantiate(MainItemTemp.gameObject).transform;

                // A new copy has no parent yet, while a pooled item is still under the pool node,
                // so the parent == null check below attaches the click listener only once per
                // item; pooled items keep theirs.
                if (!MainItemCache.ContainsKey(child))
                {
                    MainItemCache.Add(child, new MainItemObject(child));
                }

                //非复用的 需要执行一次的
                if (child.parent == null)
                    MainItemCache[child].SetListener(MainGroupButton);

                child.position = MainItemTemp.position;

                child.gameObject.SetActive(true);
                child.SetParent(MainList);
                child.localScale = MainItemTemp.localScale;
            }

            //可以用的model
            MainItemObject childModel = MainItemCache[child];
            // The name stores the chapter id that MainGroupButton parses, so it must stay a plain
            // integer string.
            childModel.gameObject.name = datas[i].id.ToString();

            childModel.SetMainGroupObj(datas[i]);

            if (!childModel.gameObject.activeInHierarchy)
            {
                childModel.gameObject.SetActive(true);
            }
        }

        // Surplus items move to the pool, walking backward from the end: with 5 children and 3
        // chapters, children 4 and 3 are parked.
        if (childCount > count)
        {
            for (int i = childCount - 1; i >= count; i--)
            {
                Transform child = MainList.GetChild(i);
                child.SetParent(MainListTemp);
                child.gameObject.SetActive(false);
            }
        }
    }

    private void RefreshSecondGroupData(int mainId)
    {
        // Opening the same chapter as last time returns at once, so the stage list and its lock
        // and star states are not rebuilt.
        if (NowMainId == mainId) return;
        NowMainId = mainId;

        PVEMainMapConfig.ConfigData mainGroupCfg = AppMain.Get<ConfigManager>().Get<PVEMainMapConfig>()[NowMainId];
        //指向二级关卡Id的
        PVESecondMapConfig datas = AppMain.Get<ConfigManager>().Get<PVESecondMapConfig>();
        // The chapter config lists its stage ids, and each one is looked up in the stage config in
        // that order.
        int[] cfgIds = mainGroupCfg.secendmaps;

        int count = cfgIds.Length;
        int childCount = SecondList.childCount;

        for (int i = 0; i < count; i++)
        {
            PVESecondMapConfig.ConfigData cfg = datas[cfgIds[i]];

            Transform child = childCount > i ? SecondList.GetChild(i) : null;

            if (child == null)
            {
                // Same reuse scheme as the chapter list, except that the item's position is not
                // set before parenting.
                child = SecondListTemp.childCount > 0 ?
                            SecondListTemp.GetChild(0) :
                            GameObject.Instantiate(SecondItemTemp.gameObject).transform;

                if (!SecondItemCache.ContainsKey(child))
                {
                    SecondItemCache.Add(child, new SecondItemObject(child));
                }

                //非复用的 需要执行一次的
                if (child.parent == null)
                    SecondItemCache[child].SetListener(SecondGroupButton);

                child.gameObject.SetActive(true);
                child.SetParent(SecondList);
                child.localScale = SecondItemTemp.localScale;
            }


            //可以用的model
            SecondItemObject childModel = SecondItemCache[child];
            // The stage id stored in the name is what SecondGroupButton parses to start that
            // stage.
            childModel.gameObject.name = cfg.id.ToString();
            childModel.SetSecondGroupObject(cfg);

            if (!childModel.gameObject.activeInHierarchy)
            {
                childModel.gameObject.SetActive(true);
            }
        }

        if (childCount > count)
        {
            for (int i = childCount - 1; i >= count; i--)
            {
                Transform child = SecondList.GetChild(i);
                child.SetParent(SecondListTemp);
                child.gameObject.SetActive(false);
            }
        }
    }

    private void ShowMainGroup()
    {
        RefreshMainGroupData();
        MainGroup.gameObject.SetActive(true);
        SecondGroup.gameObject.SetActive(false);
    }

    public void ShowSecondGroup(int mainId)
    {
        MainGroup.gameObject.SetActive(false);

        RefreshSecondGroupData(mainId);

        SecondGroup.gameObject.SetActive(true);
    }

    private void MainGroupButton(GameObject sender)
    {
        ShowSecondGroup(int.Parse(sender.name));
    }

    private void SecondGroupButton(GameObject sender)
    {
        int secondMapId = int.Parse(sender.name);

        // Starting a stage is a state change: the stage id goes into a PveGameMapModule that is
        // passed to the PVEInGameState switch.
        PveGameMapModule mapModule = new PveGameMapModule(secondMapId);
        AppMain.Get<StateManager>().ChangeState<PVEInGameState>(mapModule);
    }

    protected void BackToMainBtn()
    {
        // Shows the entrance panel and hides this one without autorelease, so this panel is not
        // disposed when hidden.
        ShowOther("uientrance.prefab");
        SetActive(false);
    }

    public void JigsawBtn()
    {
        ShowOther("uijigsawpopup.prefab");
    }
}
