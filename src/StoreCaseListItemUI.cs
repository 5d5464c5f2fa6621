/*
 * One entry of the case picker, showing a StoreCaseInfoData's coloured name, its remaining and
 * owned counts and a mini picture. Each entry has its own OnClick dispatcher, which the button
 * fires with no data, so the event itself does not say which entry was clicked. SetLock shows the
 * lock mark and disables the button. The selection mark starts hidden, and only SetSelect changes
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

//陈列柜选择界面里的一个展柜
public class StoreCaseListItemUI : BaseUI
{
    public StoreCaseInfoData sciDA;

    private EventDispatcher<EventData> onClickDispatcher = new EventDispatcher<EventData>();
    private Button btn;
    private Image img_case;
    private Text txt_name;
    private Text txt_count;
    private GameObject img_select;
    private GameObject ani_new;
    private GameObject img_lock;
    public bool isLock;

    public StoreCaseListItemUI(GameObject _assets) : base(_assets) { }

    public static StoreCaseListItemUI GetNewEntity()
    {
        return new StoreCaseListItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/StoreCaseListItemUI")));
    }

    public EventDispatcher<EventData> OnClick
    {
        get { return onClickDispatcher; }
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn = transfrom.GetComponent<Button>();
        img_case = GetComponentByChild<Image>("img_case");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_count = GetComponentByChild<Text>("txt_count");
        img_select = transfrom.Find("img_select").gameObject;
        ani_new = transfrom.Find("ani_new").gameObject;
        img_lock = transfrom.Find("img_lock").gameObject;
        img_select.SetActive(false);
        btn.onClick.AddListener(delegate { onClickDispatcher.Dispatcher(); });
    }

    //剩余数量/拥有数量
    public void SetData(StoreCaseInfoData _sciDA)
    {
        sciDA = _sciDA;
        txt_name.text = sciDA.cVO.ColorName;
        // Counts are read once, here: 2 left of 5 owned shows "2/5", and the text stays the same
        // until SetData is called again.
        txt_count.text = sciDA.RemainCount + "/" + sciDA.storeCount;
        // The picture comes from Image/CaseMini, not the Image/Case folder the other case views
        // use.
        img_case.sprite = Resources.Load<Sprite>("Image/CaseMini/" + sciDA.cVO.assets);
    }

    public void SetNew(bool boo)
    {
        ani_new.SetActive(boo);
    }

    //锁住的展柜不能点选
    public void SetLock(bool boo)
    {
        img_lock.SetActive(boo);
        isLock = boo;
        // A Unity Button that is not interactable does not fire onClick, so a locked entry never
        // dispatches OnClick.
        btn.interactable = !boo;
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }
}
