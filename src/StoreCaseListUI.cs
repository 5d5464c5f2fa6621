/*
 * Lets the user pick a store case from the cases whose storeCount is above zero, grouped by
 * cVO.subtype behind three tab buttons and shown five per page on reused item views. RenderPanel
 * builds the subtype lists and takes the size and floor from the case being filled. SetCurrType
 * then picks a tab, SetCurrPage binds a page and marks each case locked or not, and SetSelectItem
 * drives the confirm button and the two tip panels. A caller reads the chosen case from the static
 * OnSelect dispatcher under the "sciDA" parameter, and OnHide fires when the panel closes, after
 * which its listeners are dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//陈列柜选择界面
public class StoreCaseListUI : BaseUI
{
    //单例
    static StoreCaseListUI Instance;

    //界面名称
    public const string UIName = "StoreCaseListUI";

    //选中派发器
    static EventDispatcher<EventData> onSelectDispatcher;

    //关闭派发器
    static EventDispatcher<EventData> onHideDispatcher;

    Button btn_nextPage;        //下一页按钮
    Button btn_prePage;         //上一页按钮
    Button btn_setting;         //选择按钮
    Button btn_back;            //取消按钮
    Button btn_detail;          //详情按钮

    Text txt_title;             //标题文本
    RectTransform itemCon;      //Item容器

    Button btn_type1;           //类型按钮1
    Button btn_type2;           //类型按钮2
    Button btn_type3;           //类型按钮3

    /// <summary>
    /// Holds exactly pageSize views created in InitUI; slot i always shows entry (currPage - 1) *
    /// pageSize + i of the current list.
    /// </summary>
    List<StoreCaseListItemUI> itemList;     //Item列表
    int pageSize = 5;      //每页item数量
    /// <summary>
    /// Keyed by cVO.subtype and rebuilt on each RenderPanel; a subtype key is added even when none
    /// of its cases pass the storeCount filter.
    /// </summary>
    Dictionary<int, List<StoreCaseInfoData>> sciDic;    //解锁陈列柜

    /// <summary>
    /// Floor of the case being filled, or -1 for a storefront case; passed to
    /// GetStoreCaseCountInFloor when applying a case's maxCount.
    /// </summary>
    int currFloor;          //当前楼层
    /// <summary>
    /// Either "n" or "s"; a case whose cVO.size differs is shown locked and cannot be confirmed.
    /// </summary>
    string currSize;        //当前尺寸
    int currType;           //当前类型
    int currPage;           //当前页数
    /// <summary>
    /// Ceiling of list count over pageSize; 0 for an empty list, which hides the page buttons.
    /// </summary>
    int totalPage;          //总页数

    StoreCaseListItemUI selectItem;     //当前选中Item
    StoreCaseListTipsUI tipUI;          //提示UI1
    StoreCaseListTipsUI2 tipUI2;        //提示UI2

    //构造函数
    public StoreCaseListUI(GameObject _assets) : base(_assets) { }

    //展示界面
    public static void ShowStoreCaseListUI(BaseUI caseUI, int type = 1)
    {
        NoviceManager noviceManager = BaseSingle<NoviceManager>.GetInstance();
        // If novice conversation 6 is shown, showing the panel waits until
        // ConversationUI.OnComplete fires; otherwise it is shown at once. Both paths reach the
        // panel through Instance, which only InitUI assigns.
        if (noviceManager.ShowNoviceConv(6))
        {
            ConversationUI.OnComplete.AddListener(delegate (EventData e)
            {
                BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
                Instance.RenderPanel(caseUI, type);
            });
        }
        else
        {
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
            Instance.RenderPanel(caseUI, type);
        }
    }

    //选中事件
    public static EventDispatcher<EventData> OnSelect
    {
        get
        {
            // Created on first access and shared as a static; the back and confirm handlers do
            // nothing while it has never been created.
            if (onSelectDispatcher == null)
                onSelectDispatcher = new EventDispatcher<EventData>();
            return onSelectDispatcher;
        }
    }

    //关闭事件
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            // HideUI dispatches to it and then removes every listener, so subscribers must
            // register again each time the panel is opened.
            if (onHideDispatcher == null)
                onHideDispatcher = new EventDispatcher<EventData>();
            return onHideDispatcher;
        }
    }

    //初始化UI
    protected override void InitUI()
    {
        base.InitUI();

        btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        btn_prePage = GetComponentByChild<Button>("btn_prePage");

        RectTransform _trans = GetComponentByChild<RectTransform>("panel");
        btn_setting = _trans.GetComponentByChild<Button>("btn_setting");
        txt_title = _trans.GetComponentByChild<Text>("txt_title");
        itemCon = _trans.GetComponentByChild<RectTransform>("itemCon");

        _trans = GetComponentByChild<RectTransform>("optionBar");
        btn_back = _trans.GetComponentByChild<Button>("btn_back");
        btn_detail = _trans.GetComponentByChild<Button>("btn_detail");

        _trans = GetComponentByChild<RectTransform>("btnCon");
        btn_type1 = _trans.GetComponentByChild<Button>("btn_type1");
        btn_type2 = _trans.GetComponentByChild<Button>("btn_type2");
        btn_type3 = _trans.GetComponentByChild<Button>("btn_type3");

        // Both tip panels sit at the same anchored position; SetSelectItem keeps at most one of
        // them visible.
        tipUI = StoreCaseListTipsUI.GetNewEntity();
        tipUI.SetParent(transfrom);
        tipUI.transfrom.anchoredPosition = new Vector2(-61, 440);
        tipUI.transfrom.localScale = Vector3.one;

        tipUI2 = StoreCaseListTipsUI2.GetNewEntity();
        tipUI2.SetParent(transfrom);
        tipUI2.transfrom.anchoredPosition = new Vector2(-61, 440);
        tipUI2.transfrom.localScale = Vector3.one;

        itemList = new List<StoreCaseListItemUI>();
        // Exactly pageSize item views are created once and reused for every page; pages only
        // rebind data.
        for (int i = 0; i < pageSize; i++)
        {
            StoreCaseListItemUI item = StoreCaseListItemUI.GetNewEntity();
            item.SetParent(itemCon);
            item.HideUI();
            itemList.Add(item);
            AddItemClickListener(item);
        }

        Instance = this;
    }

    //展示界面
    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
    }

    //关闭界面
    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        // Clearing the selection deselects the item and hides both tip panels.
        SetSelectItem(null);

        if (onHideDispatcher != null)
        {
            // Hide listeners receive null data and are then all removed, so each subscription
            // lasts for one close.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    //添加监听
    protected override void AddListener()
    {
        // Removing first keeps each handler registered once even if ShowUI runs again while the
        // panel is shown.
        RemoveListener();

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_back.onClick.AddListener(OnBtnBackPageClickHandle);
        btn_setting.onClick.AddListener(OnBtnConfirmPageClickHandle);

        btn_detail.onClick.AddListener(OnBtnDetailClickHandle);

        btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
        btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
        btn_type3.onClick.AddListener(OnBtnType3ClickHandle);
    }

    //移除监听
    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_back.onClick.RemoveListener(OnBtnBackPageClickHandle);
        btn_setting.onClick.RemoveListener(OnBtnConfirmPageClickHandle);

        btn_detail.onClick.RemoveListener(OnBtnDetailClickHandle);

        btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
        btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
        btn_type3.onClick.RemoveListener(OnBtnType3ClickHandle);
    }

    //详情按钮点击
    private void OnBtnDetailClickHandle()
    {
        // Hides this panel while the detail view is open and shows it again when that view closes.
        // It needs a selected item, and the detail button is only interactable when the list is
        // non-empty, in which case the first item is selected.
        gameObject.SetActive(false);
        StoreCaseInfoUI.ShowCaseInfoUI(selectItem.sciDA.cVO);
        StoreCaseInfoUI.OnHide.AddListener(delegate (EventData e)
        {
            gameObject.SetActive(true);
        });
    }

    //类型按钮3点击
    private void OnBtnType3ClickHandle()
    {
        // Clicking the tab that is already active does nothing, so the current page is kept.
        if (currType != 3) SetCurrType(3);
    }

    //类型按钮2点击
    private void OnBtnType2ClickHandle()
    {
        if (currType != 2) SetCurrType(2);
    }

    //类型按钮1点击
    private void OnBtnType1ClickHandle()
    {
        if (currType != 1) SetCurrType(1);
    }

    //下一页点击
    private void OnBtnNextPageClickHandle()
    {
        // Keeps currPage within 1 to totalPage, matching the interactable state set in
        // SetCurrPage.
        if (currPage < totalPage)
            SetCurrPage(currPage + 1);
    }

    //上一页点击
    private void OnBtnPrePageClickHandle()
    {
        if (currPage > 1)
            SetCurrPage(currPage - 1);
    }

    //取消按钮点击
    private void OnBtnBackPageClickHandle()
    {
        // Select listeners are cleared before closing, so a cancelled choice reaches no one.
        if (onSelectDispatcher != null)
        {
            onSelectDispatcher.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }

    //选择按钮点击
    private void OnBtnConfirmPageClickHandle()
    {
        // CleanUp runs as soon as Dispatcher returns, so listeners should read "sciDA" during the
        // call. The panel stays open here; closing is left to the listeners.
        if (selectItem != null && onSelectDispatcher != null)
        {
            EventData data = new EventData();
            data.SetParameter("sciDA", selectItem.sciDA);
            onSelectDispatcher.Dispatcher(data);
            data.CleanUp();
        }
    }

    //渲染界面
    public void RenderPanel(BaseUI caseUI,int type)
    {
        // Defaults to size "n". A StoreCaseItemUI also supplies the floor from its caseEtyDA, a
        // StoreFrontCaseItemUI uses size "s" with floor -1, and any other caller keeps the
        // previous currFloor.
        currSize = "n";
        if (caseUI is StoreCaseItemUI)
        {
            currSize = "n";
            StoreCaseItemUI itemUI = caseUI as StoreCaseItemUI;
            currFloor = itemUI.caseEtyDA.floorIndex;
        }
        else if (caseUI is StoreFrontCaseItemUI)
        {
            currSize = "s";
            currFloor = -1;
        }

        // Regrouped from scratch on each call, so the lists reflect the current storeCount values.
        List<StoreCaseInfoData> list = new List<StoreCaseInfoData>(BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoDic().Values);
        sciDic = new Dictionary<int, List<StoreCaseInfoData>>();
        foreach (StoreCaseInfoData info in list)
        {
            List<StoreCaseInfoData> pList;
            if (!sciDic.TryGetValue(info.cVO.subtype, out pList))
            {
                pList = new List<StoreCaseInfoData>();
                sciDic.Add(info.cVO.subtype, pList);
            }
            if (info.storeCount > 0)
                pList.Add(info);
        }

        SetCurrType(type);
    }

    //检查是否有新解锁陈列柜
    private void CheckNewCaseWithType()
    {
        // For each of the three tabs, turns on the button's "ani_new" child when any case in that
        // tab's list has isNew set.
        List<StoreCaseInfoData> list = GetCaseList(1);
        Transform trans = btn_type1.transform.Find("ani_new");
        bool isNew = false;
        foreach (StoreCaseInfoData info in list)
        {
            if (info.isNew)
            {
                isNew = true;
                break;
            }
        }
        trans.gameObject.SetActive(isNew);

        list = GetCaseList(2);
        trans = btn_type2.transform.Find("ani_new");
        isNew = false;
        foreach (StoreCaseInfoData info in list)
        {
            if (info.isNew)
            {
                isNew = true;
                break;
            }
        }
        trans.gameObject.SetActive(isNew);

        list = GetCaseList(3);
        trans = btn_type3.transform.Find("ani_new");
        isNew = false;
        foreach (StoreCaseInfoData info in list)
        {
            if (info.isNew)
            {
                isNew = true;
                break;
            }
        }
        trans.gameObject.SetActive(isNew);
    }

    //获取对应类型陈列柜列表
    private List<StoreCaseInfoData> GetCaseList(int type)
    {
        // A missing subtype gets an empty list stored in sciDic, so callers never receive null.
        List<StoreCaseInfoData> list;
        if (!sciDic.TryGetValue(type, out list))
        {
            list = new List<StoreCaseInfoData>();
            sciDic.Add(type, list);
        }
        return list;
    }

    //设置当前陈列柜类型
    private void SetCurrType(int type)
    {
        // Runs before SetCurrPage clears isNew on the cases it shows, so the badges reflect the
        // flags as they were before this page was displayed.
        CheckNewCaseWithType();

        currType = type;
        List<StoreCaseInfoData> pList = GetCaseList(currType);
        // For example, 12 cases give 12 / 5 = 2.4, rounded up to 3 pages; 0 cases give 0.
        totalPage = Mathf.CeilToInt(pList.Count / (float)pageSize);
        // The active tab gets the "btnTab-d" sprite and the other two get "btnTab"; a type outside
        // 1 to 3 leaves the sprites unchanged.
        if (type == 1)
        {
            btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
            btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
            btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
        }
        else if (type == 2)
        {
            btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
            btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
            btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
        }
        else if (type == 3)
        {
            btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
            btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
            btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
        }
        SetCurrPage(1);
    }

    //设置当前页码
    private void SetCurrPage(int p)
    {
        currPage = p;

        MyStoreManager storeManager = BaseSingle<MyStoreManager>.GetInstance();

        List<StoreCaseInfoData> pList = GetCaseList(currType);
        // Page 3 starts at (3 - 1) * 5 = 10, so with 12 cases slots 0 and 1 show entries 10 and 11
        // and slots 2 to 4 are hidden.
        int startIndex = (currPage - 1) * pageSize;
        for (int i = 0; i < pageSize; i++)
        {
            if (pList.Count > i + startIndex)
            {
                StoreCaseInfoData info = pList[i + startIndex];
                itemList[i].ShowUI();
                itemList[i].SetData(info);

                // The new marker shows only once, because the flag is cleared as soon as the case
                // is displayed.
                if (info.isNew)
                {
                    itemList[i].SetNew(true);
                    info.isNew = false;
                }
                else
                {
                    itemList[i].SetNew(false);
                }

                // A case is locked when its size differs from currSize, or when it has a positive
                // maxCount and the current floor already holds that many cases with its id.
                bool islock = false;
                if (currSize != info.cVO.size)
                {
                    islock = true;
                }
                if (info.cVO.maxCount > 0)
                {
                    int floorCount = storeManager.GetStoreCaseCountInFloor(currFloor, info.id);
                    if (floorCount >= info.cVO.maxCount)
                        islock = true;
                }
                itemList[i].SetLock(islock);
            }
            else
                itemList[i].HideUI();
        }
        // With more than one page the arrows are shown but disabled at either end; with one page
        // or none they are hidden and the title drops the page count.
        if (totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currPage <= 1)
            {
                btn_prePage.interactable = false;
            }
            if (currPage >= totalPage)
            {
                btn_nextPage.interactable = false;
            }
            txt_title.text = "设备列表(" + currPage + "/" + totalPage + ")";
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
            txt_title.text = "设备列表";
        }

        // Clearing first forces the first slot through SetSelectItem again. Without it,
        // SetSelectItem would return early, because the same view object is reused across pages.
        SetSelectItem(null);
        if (pList.Count > 0)
        {
            // Whenever the list is non-empty, every page change selects the first slot.
            SetSelectItem(itemList[0]);

            btn_detail.interactable = true;
        }
        else
        {
            btn_detail.interactable = false;
        }
    }

    //设置选中Item
    private void SetSelectItem(StoreCaseListItemUI item)
    {
        // Reselecting the current item is ignored.
        if (selectItem == item)
            return;
        if (selectItem != null)
            selectItem.SetSelect(false);
        selectItem = item;
        // Confirm starts disabled here and is enabled only by the check below.
        btn_setting.interactable = false;
        if (selectItem != null)
        {
            selectItem.SetSelect(true);
            // Confirm is enabled only for an unlocked item (matching size, under the floor's
            // maximum) with stock remaining.
            if (currSize == selectItem.sciDA.cVO.size && !selectItem.isLock && selectItem.sciDA.RemainCount > 0)
            {
                btn_setting.interactable = true;
            }
            // Cases with a non-empty cVO.audience show tipUI and all others show tipUI2.
            if (selectItem.sciDA.cVO.audience.Count > 0)
            {
                tipUI2.HideUI();
                tipUI.ShowUI();
                tipUI.SetData(selectItem.sciDA.cVO);
            }
            else
            {
                tipUI.HideUI();

                tipUI2.ShowUI();
                tipUI2.SetData(selectItem.sciDA.cVO);
            }
        }
        else
        {
            tipUI.HideUI();
            tipUI2.HideUI();
        }
    }

    //为Item添加点击事件
    private void AddItemClickListener(StoreCaseListItemUI ui)
    {
        // The closure captures this view, so a click selects it whatever case it is currently
        // bound to.
        ui.OnClick.AddListener(delegate (EventData e)
        {
            SetSelectItem(ui);
        });
    }
}
