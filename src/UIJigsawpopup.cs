/*
 * Lists every PVE map config entry as a jigsaw card in a centered scroll view. Each time the panel
 * is enabled, RefView reuses existing cards by child index and clones the hidden temp card for any
 * missing ones. Each new clone is registered with its PicGrid in ItemCache. Surplus cards are then
 * hidden, and the view scrolls back to the first page. The left and right buttons page through
 * UUICenterOnChild.
 */
using System.Collections.Generic;
using LitEngine.ScriptInterface;
using ScriptProject.Config;
using ScriptProject.Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class UIJigsawpopup : UIBase
{
    private Transform tempGrid;
    private Transform ViewContext;
    private UUICenterOnChild centerOnChild;
    private ScrollRect scrollRect;

    protected Dictionary<Transform, PicGrid> ItemCache = new Dictionary<Transform, PicGrid>();

    public UIJigsawpopup(UIInterface _parent) : base(_parent)
    {
    }

    protected void Awake()
    {
        tempGrid = transform.Find("temp");
        tempGrid.gameObject.SetActive(false);

        centerOnChild = transform.Find("jigsawgrounp/Scroll View").GetComponent<UUICenterOnChild>();
        scrollRect = transform.Find("jigsawgrounp/Scroll View").GetComponent<ScrollRect>();

        ViewContext = transform.Find("jigsawgrounp/Scroll View/Viewport/Content");
    }

    private void OnDestroy()
    {
    }

    protected void OnEnable()
    {
        RefView();
    }

    protected void RefView()
    {
        PVEMainMapConfig pveConfig = AppMain.Get<ConfigManager>().Get<PVEMainMapConfig>();
        List<PVEMainMapConfig.ConfigData> list = pveConfig.Values;
        int max = list.Count;
        
        int lastMax = ViewContext.childCount;

        for (int i = 0; i < max; ++i)
        {
            Transform obj;
            // Only children beyond the current count are cloned, so 5 entries over 3 existing
            // cards reuse cards 0 to 2 and create cards 3 and 4.
            if (lastMax > i)
            {
                obj = ViewContext.GetChild(i);
            }
            else
            {
                obj = null;
            }

            if (obj == null)
            {
                obj = UnityEngine.Object.Instantiate(tempGrid.gameObject).transform;
                ItemCache.Add(obj, new PicGrid(obj, this));

                obj.position = tempGrid.position;
                obj.gameObject.SetActive(true);
                obj.SetParent(ViewContext, true);
                obj.localScale = tempGrid.localScale;
            }

            // Every child of ViewContext must have been created by this method, since only those
            // are in ItemCache.
            var grid = ItemCache[obj];

            grid.SetData(list[i]);
            if (!grid.gameObject.activeInHierarchy)
            {
                grid.gameObject.SetActive(true);
            }
        }

        // Surplus cards are renamed and hidden, not destroyed; if the list grows again, they are
        // reused and re-activated above.
        if (lastMax > max)
        {
            for (int i = max; i < lastMax; ++i)
            {
                var obj = ViewContext.GetChild(i);
                obj.name = "ItemCache";
                obj.gameObject.SetActive(false);
            }
        }

        centerOnChild.ResetScroll();
        centerOnChild.SetCurrentPageIndex(0);
        // (0, 1) is the left, top end of the ScrollRect.
        scrollRect.normalizedPosition = new Vector2(0, 1);
    }

    void GroupButton(GameObject sender)
    {

    }
    protected void PopClose()
    {
        SetActive(false, false);
    }

    /// <summary>
    /// 拼图左按钮
    /// </summary>
    protected void JigsawLeft()
    {
        centerOnChild.ToLeft();
    }
    /// <summary>
    /// 拼图右按钮
    /// </summary>
    protected void JigsawRight()
    {
        centerOnChild.ToRight();
    }

}
