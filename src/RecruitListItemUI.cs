/*
 * Draws one entry of a recruit list from a RecruitListVO: title, days needed, optional money and
 * coin costs, and an icon. Each entry is a fresh instance of a Resources prefab. Its button stays
 * non-interactable until OnClick is first read; that read creates a dispatcher, enables the button
 * and forwards its clicks. HideUI clears the bound data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RecruitListItemUI : BaseUI
{

	private EventDispatcher< EventData>	onClickDispatcher;

	private GameObject	info;

	private Text	txt_money;

	private Text	txt_coin;

	private Text	txt_name;

	private Text	txt_content;

	private GameObject	img_select;

	private Button	btn;

	private Image	img_assets;

	private GameObject	ani_new;

	public	RecruitListVO	rlVO;

	public RecruitListItemUI(GameObject _assets) : base(_assets)
	{
		
	}

	/// <summary>
	/// Loads the prefab and instantiates a new copy on every call.
	/// </summary>
	public static RecruitListItemUI	GetNewEntity()
	{
		GameObject	_assets	= UnityEngine.Resources.Load<GameObject>("UI/RecruitListItemUI");

		return new RecruitListItemUI( UnityEngine.Object.Instantiate< GameObject>(_assets));

	}

	/// <summary>
	/// Returns null before InitUI has found the button. Later reads return the same dispatcher
	/// without wiring the click again.
	/// </summary>
	public EventDispatcher<EventData> OnClick
	{
		get
		{
			if ( btn == null)
			{
				return null;
			}

			if ( onClickDispatcher == null)
			{
				onClickDispatcher = new EventDispatcher< EventData>();

				btn.interactable	= true;

				btn.onClick.AddListener(delegate { onClickDispatcher.Dispatcher(); } );
			}

			return onClickDispatcher;
		}
	}

	protected override void InitUI()
	{
		base.InitUI();

		img_assets		= GetComponentByChild< Image>("img_assets");

		info			= transfrom.Find("info").gameObject;

		txt_content	= UIUtility.GetComponentByChild< Text>(info.transform,	"txt_content");
		txt_name	= UIUtility.GetComponentByChild< Text>(info.transform,	"txt_name");
		txt_money	= UIUtility.GetComponentByChild< Text>(info.transform,	"txt_money");
		txt_coin	= UIUtility.GetComponentByChild< Text>(info.transform,	"txt_coin");

		img_select	= transfrom.Find("img_select").gameObject;
		ani_new		= transfrom.Find("ani_new").gameObject;

		btn		= gameObject.GetComponent<Button>();
		btn.interactable= false;

		img_select.SetActive( false);
		ani_new	.SetActive( false);
	}

	public override void	ShowUI()
	{
		base.ShowUI();
	}

	/// <summary>
	/// Clears the bound entry, so rlVO is null while the item is hidden.
	/// </summary>
	public override void	HideUI()
	{
		base.HideUI();

		rlVO	= null;
	}

	/// <summary>
	/// A cost row appears only when that cost is above zero. It is white when GameManager's Money
	/// or Coin covers it, otherwise red; for example, costCoin 50 with 30 coins shows a red "50".
	/// </summary>
	public void	SetData( RecruitListVO _rlVO)
	{
		this.rlVO		= _rlVO;

		txt_name.text	= rlVO.title;
		txt_content.text= "需要 " + rlVO.time + " 天";

		if ( rlVO.costMoney > 0)
		{
			txt_money.gameObject.SetActive( true);
			txt_money.text	= rlVO.costMoney + string.Empty;

			if( BaseSingle<GameManager>.GetInstance().Money >= rlVO.costMoney)
			{
				txt_money.color	= Color.white;
			}
			else
			{
				txt_money.color	= Color.red;
			}
		}
		else
		{
			txt_money.gameObject.SetActive( false);
		}

		if ( rlVO.costCoin > 0)
		{
			txt_coin.gameObject.SetActive( true);
			txt_coin.text	= rlVO.costCoin + string.Empty;

			if( BaseSingle<GameManager>.GetInstance().Coin >= rlVO.costCoin)
			{
				txt_coin.color	= Color.white;
			}
			else
			{
				txt_coin.color	= Color.red;
			}
		}
		else
		{
			txt_coin.gameObject.SetActive( false);
		}

		// The sprite is looked up under Image/RecruitListIcon by the entry's icon name.
		img_assets.sprite = Resources.Load<Sprite>("Image/RecruitListIcon/" + rlVO.icon);
	}

	public void	SetSelect( bool boo)
	{
		img_select.SetActive( boo);	
	}

	public void	SetNew( bool boo)
	{
		ani_new.SetActive( boo);
	}
}
