/*
 * One entry in a list of cases for sale, built from the UI/BuyCaseItemUI prefab by GetNewEntity.
 * SetData shows the case's name and mini image and a price scaled by the NewsManager discount
 * factor, and marks that price red when the player's money is below it. The OnClick dispatcher is
 * made on first read, which also enables the button and hooks its click to dispatch null. HideUI
 * drops the bound CaseVO.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCaseItemUI : BaseUI 
{
    private EventDispatcher<EventData> onClickDispatcher;

	private Button btn;

    private Image img_assets;
    private Text txt_price;
    private Text txt_name;
    private GameObject img_select;
    private GameObject ani_new;
    private Text txt_unlock;

    public CaseVO caseVO;

    public BuyCaseItemUI(GameObject _assets) : base(_assets)
    {

    }

    public static BuyCaseItemUI GetNewEntity()
    {
        return new BuyCaseItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/BuyCaseItemUI")));
    }

    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // btn is set in InitUI; before that no click can be wired, so callers get null.
            if(btn == null)
            {
                return null;
            }

            // The button listener is added only when the dispatcher is first created; later reads
            // return the same dispatcher without adding another.
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.interactable = true;
                btn.onClick.AddListener(()=> {onClickDispatcher.Dispatcher(null); });
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI()
    {
	    base.InitUI();

        btn = gameObject.GetComponent<Button>();

        img_select = transfrom.Find("img_select").gameObject;

        ani_new = transfrom.Find("ani_new").gameObject;

        RectTransform item = GetComponentByChild<RectTransform>("item");

		img_assets = UIUtility.GetComponentByChild<Image>(item, "img_assets");

        RectTransform info = GetComponentByChild<RectTransform>("info");
        txt_price = UIUtility.GetComponentByChild<Text>(info, "txt_price");
        txt_name = UIUtility.GetComponentByChild<Text>(info, "txt_name");
        txt_unlock = UIUtility.GetComponentByChild<Text>(info, "txt_unlock");

        // Both markers start hidden until SetNew or SetSelect turns them on.
        ani_new.SetActive(false);
        img_select.SetActive(false);
    }

    public override void HideUI()
    {
        base.HideUI();
        caseVO = null;
    }

    public void SetData(CaseVO _caseVO)
    {
        caseVO = _caseVO;

        txt_name.text = caseVO.ColorName;

        img_assets.sprite = Resources.Load<Sprite>("Image/CaseMini/" + caseVO.assets);
        img_assets.SetNativeSize();

        // The cast truncates: price 125 with a factor of 0.9 gives 112.5, shown as 112.
        int p = (int)(caseVO.price * BaseSingle<NewsManager>.GetInstance().Get家具城折扣());

        txt_price.text = p + "";

        // The check uses the discounted price; money exactly equal to it still shows white.
        if(BaseSingle<GameManager>.GetInstance().Money >= p)
        {
            txt_price.color = Color.white;
        } else
        {
            txt_price.color = Color.red;
        }

        txt_unlock.text = "";
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

    public void SetNew(bool boo)
    {
        ani_new.SetActive(boo);
    }
}
