/*
 * Shows a paged interview screen of candidate clerks, with one candidate's stats and skills per
 * page, and lets the player sign one. The static ShowRecruitInterviewUI entry points ask UIManager
 * to show the screen, then fill it through the static Instance with SetClerkInfo, which resets to
 * page 0 through SetCurrPage. Showing pauses the game and hiding resumes it. Signing runs a
 * conversation, hands the candidate to GameManager and removes it from clerkList. On hide, any
 * unsigned candidates are appended to GameManager's out-clerk list, which is trimmed to ten, and
 * clerkList is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecruitInterviewUI : BaseUI
{
	/// <summary>
	/// Assigned at the end of InitUI; both static entry points call SetClerkInfo on it right after
	/// asking UIManager to show the screen.
	/// </summary>
	private static RecruitInterviewUI	Instance;


	/// <summary>
	/// Created lazily by OnHide; HideUI dispatches it only when some caller has already read
	/// OnHide.
	/// </summary>
	private static EventDispatcher< EventData>	onHideDispatcher;

	public const	string	UIName               = "RecruitInterviewUI";

	private Button		btn_nextPage;

	private Button		btn_prePage;

	private Button		btn_back;

	private Button		btn_sign;

	private Text		txt_title;

	private	NpcHeadItemUI	npcUI;

	private Text		txt_name;

	private Text		txt_edu;

	private Text		txt_year;

	private Text		txt_salary;

	private Text		txt_exp;

	private RectTransform	sld_exp;

	private Text		txt_desc;

	private GameObject	TipsBar;

	private Text		txt_tipsName;


	private Text		txt_speedScore;

	private Text		txt_speedRank;

	private Text		txt_cashierScore;

	private Text		txt_cashierRank;

	private Text		txt_eloqScore;

	private Text		txt_eloqRank;

	private Text		txt_arrangeScore;

	private Text		txt_arrangeRank;

	private Text		txt_carryScore;

	private Text		txt_carryRank;

	private Text		txt_restockScore;

	private Text		txt_restockRank;

	private RectTransform	skillCon;

	private	ClerkSkillTipsUI	tipUI;

	/// <summary>
	/// Six pooled skill slots, built once in InitUI and refilled for every candidate.
	/// </summary>
	private	List<ClerkSkillItemUI>	skillList;

	/// <summary>
	/// Candidates still on offer. SetClerkInfo sets it, signing shrinks it and HideUI nulls it.
	/// </summary>
	private List<ClerkData>	clerkList;

	/// <summary>
	/// Index into clerkList of the candidate on screen; SetCurrPage keeps no bounds of its own.
	/// </summary>
	private int		currPage;

	/// <summary>
	/// Skill slot whose tip is open, or null; SetCurrPage clears it on every page change.
	/// </summary>
	private	ClerkSkillItemUI	selectItem;

	public RecruitInterviewUI(GameObject _assets) : base(_assets)
	{
		
	}

	/// <summary>
	/// Plays conversation 114 with every "[recruitCount]" replaced by the candidate count; for
	/// example, three résumés give "3". Only when that conversation completes does it hide the
	/// conversation, clear all of its completion listeners, open this screen and fill it with the
	/// list.
	/// </summary>
	public static void	ShowRecruitInterviewUI( List<ClerkData> dataList)
	{
		var	cVO		= BaseSingle< ConfigManager>.GetInstance().GetConvContentVO(114);
		var	conStrList	= cVO.GetRandomConvContent();

		// Replacements go into this copy, so the list returned by GetRandomConvContent keeps its
		// placeholders.
		conStrList	= new List<string>( conStrList);
		for ( int i = 0; i < conStrList.Count; i++)
		{
			conStrList[i]	= conStrList[i].Replace( "[recruitCount]", dataList.Count + string.Empty);
		}

		ConversationUI.ShowConversationUI( BaseSingle< NoviceManager>.GetInstance().noviceNpcDA, conStrList);
		ConversationUI.OnComplete.AddListener(delegate( EventData eda)
		{
			BaseSingle< UIManager>.GetInstance().HideUI( "ConversationUI");

			ConversationUI.OnComplete.RemoveAllListener();

			BaseSingle< UIManager>.GetInstance().ShowUI( UIName);

			Instance.SetClerkInfo( dataList);
		});
	}
	/// <summary>
	/// The single-candidate path skips the conversation and opens the screen at once.
	/// </summary>
	public static void	ShowRecruitInterviewUI( ClerkData data)
	{
		BaseSingle< UIManager>.GetInstance().ShowUI( UIName);
		Instance.SetClerkInfo( data);
	}
	/// <summary>
	/// Created on first read, so callers can subscribe before the screen has ever been hidden.
	/// </summary>
	public static EventDispatcher< EventData> OnHide
	{
		get
		{ 
			if ( onHideDispatcher == null)
			{
				onHideDispatcher = new EventDispatcher<EventData>();
			}

			return onHideDispatcher;
		}
	}
	protected override void InitUI()
	{
		base.InitUI();

		btn_nextPage	= GetComponentByChild< Button>	(                "btn_nextPage");
		btn_prePage	= GetComponentByChild< Button>	(                "btn_prePage");
		btn_sign	= GetComponentByChild< Button>	(                "btn_sign");

		var	panel	= GetComponentByChild< RectTransform>	(   "panel");

		txt_title	= UIUtility.GetComponentByChild< Text>	(panel,  "txt_title");

		txt_salary	= UIUtility.GetComponentByChild< Text>	(panel,  "txt_salary");

		txt_name	= UIUtility.GetComponentByChild< Text>	(panel,  "txt_name");

		var	item		= UIUtility.GetComponentByChild< RectTransform>	(panel,  "item");

		// Spawns a head icon and centres it in its container by putting both anchors at (0.5, 0.5)
		// with zero offset.
		var	npcCon		= item.Find( "NpcHeadItemUI") as RectTransform;
		npcUI			= NpcHeadItemUI.GetNewEntity();
		npcUI.transfrom.SetParent(npcCon);
		npcUI.transfrom.anchorMin = Vector2.one * 0.5f;
		npcUI.transfrom.anchorMax = Vector2.one * 0.5f;
		npcUI.transfrom.anchoredPosition = Vector2.zero;

		txt_edu		= UIUtility.GetComponentByChild< Text>	(item,  "txt_edu");

		txt_year	= UIUtility.GetComponentByChild< Text>	(item,  "txt_year");

		item		= UIUtility.GetComponentByChild< RectTransform>	(item,  "exp");
		txt_exp		= UIUtility.GetComponentByChild< Text>		(item,  "txt_exp");

		sld_exp		= UIUtility.GetComponentByChild< RectTransform>	(item, "img_progress");

		item		= UIUtility.GetComponentByChild< RectTransform>	(panel,  "stat_ability");
		txt_desc	= UIUtility.GetComponentByChild< Text>	(item,  "txt_desc");

		var	abi		= UIUtility.GetComponentByChild< RectTransform>(item,  "speed");

		txt_speedRank	= UIUtility.GetComponentByChild< Text>		(abi, "txt_rank");

		txt_speedScore	= UIUtility.GetComponentByChild< Text>		(abi, "txt_score");

		abi		= UIUtility.GetComponentByChild< RectTransform>	(item,  "cashier");
		txt_cashierRank	= UIUtility.GetComponentByChild< Text>		(abi, "txt_rank");
		txt_cashierScore= UIUtility.GetComponentByChild< Text>		(abi, "txt_score");

		abi		= UIUtility.GetComponentByChild< RectTransform>	(item,   "eloq");
		txt_eloqRank	= UIUtility.GetComponentByChild< Text>		(abi,  "txt_rank");
		txt_eloqScore	= UIUtility.GetComponentByChild< Text>		(abi,   "txt_score");

		abi		= UIUtility.GetComponentByChild< RectTransform>	(item,  "arrange");
		txt_arrangeRank	= UIUtility.GetComponentByChild< Text>		(abi, "txt_rank");
		txt_arrangeScore= UIUtility.GetComponentByChild< Text>		(abi, "txt_score");

		abi		= UIUtility.GetComponentByChild< RectTransform>	(item,   "carry");
		txt_carryRank	= UIUtility.GetComponentByChild< Text>		(abi,  "txt_rank");
		txt_carryScore	= UIUtility.GetComponentByChild< Text>		(abi,   "txt_score");

		abi		= UIUtility.GetComponentByChild< RectTransform>	(item,   "restock");
		txt_restockRank	= UIUtility.GetComponentByChild< Text>		(abi,  "txt_rank");
		txt_restockScore= UIUtility.GetComponentByChild< Text>		(abi,   "txt_score");


		item		= UIUtility.GetComponentByChild< RectTransform>	(panel, "skills");
		skillCon	= UIUtility.GetComponentByChild< RectTransform>	(item,  "content");

		panel		= GetComponentByChild< RectTransform>	(  "optionBar");
		btn_back	= UIUtility.GetComponentByChild< Button>(panel,  "btn_back");

		// The tips bar carries the "how many résumés" line written by SetClerkInfo; ShowUI makes
		// it visible again on each show.
		TipsBar		= GetComponentByChild< RectTransform>(            "TipsBar").gameObject;
		txt_tipsName    = UIUtility.GetComponentByChild< Text>(TipsBar.transform, "txt" );

		// A single shared skill tip at a fixed offset inside this screen. Slot clicks show it, and
		// every page change hides it.
		tipUI	= ClerkSkillTipsUI.GetNewEntity();
		tipUI.SetParent( transfrom);
		tipUI.transfrom.anchoredPosition	= new Vector2( -4, 405);
		tipUI.transfrom.localScale		= Vector3.one;

		skillList	= new List< ClerkSkillItemUI>();
		// The slot count is fixed at six, so SetCurrPage can show at most six skills whatever
		// skillMaxCount says.
		for ( int i = 0; i < 6; i++)
		{
			ClerkSkillItemUI	cspUI	= ClerkSkillItemUI.GetNewEntity();
			cspUI.SetParent(skillCon);
			cspUI.HideUI();

			AddItemListener( cspUI);

			skillList.Add( cspUI);
		}

		// Assigned only after every child reference and slot has been set up.
		Instance = this;
	}
	public override void	ShowUI()
	{
		base.ShowUI();

		// AddListener first removes the same handlers, so repeated shows do not stack duplicate
		// click callbacks.
		AddListener();

		TipsBar.SetActive( true);


		// Pauses the game with this screen as the "ui" parameter; HideUI sends the matching
		// PLAY_GAME.
		var	eda	= new EventData( "PAUSE_GAME");
		eda.SetParameter( "ui", this);
		eda.Send();
		eda.CleanUp();
	}
	public override void	HideUI()
	{
		base.HideUI();
		RemoveListener();



		var	eda	= new EventData( "PLAY_GAME");
		eda.SetParameter( "ui", this);
		eda.Send();
		eda.CleanUp();

		if ( onHideDispatcher != null)
		{
			onHideDispatcher.Dispatcher();
		}

		// Unsigned candidates remaining cause conversation 113 to play and are carried into the
		// out-clerk list.
		if ( clerkList.Count > 0)
		{
			var	cVO		= BaseSingle< ConfigManager>.GetInstance().GetConvContentVO(113);
			var	conStrList	= cVO.GetRandomConvContent();

			ConversationUI.ShowConversationUI( BaseSingle< NoviceManager>.GetInstance().noviceNpcDA, conStrList);
			ConversationUI.OnComplete.AddListener(delegate( EventData eda2)
			{
				BaseSingle< UIManager>.GetInstance().HideUI( "ConversationUI");

				ConversationUI.OnComplete.RemoveAllListener();
			});



			// Appends the leftovers, then drops and cleans up the oldest entries until ten remain.
			// For example, 8 existing plus 4 leftovers gives 12, so the first 2 are removed.
			var 	l =  BaseSingle< GameManager>.GetInstance().GetOutClerkList();

				l.AddRange( clerkList);
			while ( l.Count > 10)
			{
				l[0].CleanUp();
				l.RemoveAt(0);
			}
		}
	
		// Nulled after use; the next show must go through SetClerkInfo before any paging.
		clerkList = null;
	}

	protected override void AddListener()
	{
		// Makes the method idempotent, so calling it twice still leaves one handler per button.
		RemoveListener();

		btn_back	.onClick.AddListener( OnBtnBackClickHandle);

		btn_nextPage	.onClick.AddListener( OnBtnNextPageClickHandle);

		btn_prePage	.onClick.AddListener( OnBtnPrePageClickHandle);

		btn_sign	.onClick.AddListener( OnBtnSignClickHandle);

	}
	protected override void RemoveListener()
	{

		btn_back	.onClick.RemoveListener( OnBtnBackClickHandle);

		btn_nextPage	.onClick.RemoveListener( OnBtnNextPageClickHandle);

		btn_prePage	.onClick.RemoveListener( OnBtnPrePageClickHandle);

		btn_sign	.onClick.RemoveListener( OnBtnSignClickHandle);
	}

	private void OnBtnBackClickHandle()
	{
		BaseSingle< UIManager>.GetInstance().HideUI( UIName);
	}

	private void OnBtnNextPageClickHandle()
	{
		SetCurrPage( currPage + 1);
	}
	private void OnBtnPrePageClickHandle()
	{
		SetCurrPage( currPage - 1);
	}

	/// <summary>
	/// This handler checks only clerk capacity. The coin-versus-cost check happens when SetCurrPage
	/// sets btn_sign.interactable.
	/// </summary>
	private void OnBtnSignClickHandle()
	{
		if( BaseSingle< GameManager>.GetInstance().MaxClerkCount > 
			BaseSingle<GameManager>.GetInstance().GetClerkDic().Count)
		{
			// Captured now, so the completion callback signs this candidate even if the page
			// changes meanwhile.
			var	cDA	= clerkList[ currPage];

			ConversationUI.ShowConversationUI( cDA, 101);

			ConversationUI.OnComplete.AddListener(delegate( EventData eda2)
			{
				BaseSingle< UIManager>.GetInstance().HideUI( "ConversationUI");
				ConversationUI.OnComplete.RemoveAllListener();

				// Assigns a fixed body asset before the clerk is handed to GameManager.
				cDA.bodyAssets	= "mb1";

				BaseSingle<GameManager>.GetInstance().AddNewClerk( cDA);


				EventData	eda	= new EventData( "GET_NEW_CLERK");
				eda.SetParameter( "clerkDA", cDA);
				eda.Send();
				eda.CleanUp();



				// Removal comes after the add and the GET_NEW_CLERK event. An emptied list closes
				// the screen; HideUI then sees Count 0 and skips the leftover conversation.
				// Otherwise the view restarts at page 0.
				clerkList.Remove( cDA);


				if ( clerkList.Count <= 0)
				{
					BaseSingle< UIManager>.GetInstance().HideUI( UIName);
				}
				else
				{
					SetCurrPage(0);
				}
			});
		}
	}

	private void	SetClerkInfo( List< ClerkData> dataList)
	{
		// The count shown here is the size of the list passed in.
		txt_tipsName.text	= "一共收到 " + dataList.Count + " 份简历，想雇佣哪一位呢？";

		this.clerkList	= dataList;
		SetCurrPage(0);
	}

	/// <summary>
	/// Wraps the single candidate in a one-element list, so paging code runs unchanged and both
	/// page buttons end up disabled.
	/// </summary>
	private void	SetClerkInfo( ClerkData data)
	{
		txt_tipsName.text	= string.Empty; 

		this.clerkList	= new List< ClerkData>();
		this.clerkList.Add( data);
		SetCurrPage(0);
	}

	/// <summary>
	/// Stores the page and redraws every field for that candidate. Only the page buttons being
	/// disabled at the ends keep the index inside clerkList.
	/// </summary>
	private void	SetCurrPage( int page)
	{
		currPage	= page;

		// The title is one-based; page 0 of three candidates reads "(1/3)".
		txt_title.text	= "求职简历(" + (currPage+1) + "/" + clerkList.Count + ")";


		if (currPage <= 0)
		{
			btn_prePage	.interactable	= false;
		}
		else
		{
			btn_prePage	.interactable	= true;
		}

		if ( currPage >= clerkList.Count - 1)
		{
			btn_nextPage	.interactable	= false;
		}
		else
		{
			btn_nextPage	.interactable	= true;
		}

		var	cd	= clerkList[ currPage];

		npcUI.SetData( cd);

		txt_name.text	= cd.ColorName;

		ClerkAttribVO cVo	= BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(cd.eduType);

		txt_edu	.text	= ClerkFormulaUtility.EduToString(cd) + cVo.major;
		txt_desc.text	= cVo.desc;

		// Base level 1 gets the fixed new-graduate label; any other level is shown as the level
		// followed by the years-of-experience suffix.
		if ( cd.baseLV == 1)
		{
			txt_year	.text	= "应届生";
		}
		else
		{
			txt_year	.text	= cd.baseLV + "年经验";
		}

		txt_salary	.text	= cd.salary + string.Empty;




		// Each stat shows its colour-ranked base value, then a bonus: green with a "+" when
		// positive, blue when negative (the number carries its own minus sign), and nothing when
		// zero. For example, speed 50 with addSpeed 5 appends "+5" in green.
		string	str	= ClerkFormulaUtility.AddClerkScoreRankColor(cd.speed,	cd.speed + string.Empty);
		if ( cd.addSpeed > 0)
		{
			str += "<color=#00ff00>+" + cd.addSpeed + "</color>";
		}
		else if ( cd.addSpeed < 0)
		{
			str += "<color=#0000ff>" + cd.addSpeed + "</color>";
		}

		txt_speedScore	.text	= str;
		// Resizes the text box to its preferred width, so the box follows the text length
		// including any bonus.
		var	size	= txt_speedScore.rectTransform.sizeDelta;
		size.x		= txt_speedScore.preferredWidth;
		txt_speedScore.rectTransform.sizeDelta	= size;

		txt_speedRank	.text	= ClerkFormulaUtility.ClerkScoreRank(cd.speed);

		str	=	ClerkFormulaUtility.AddClerkScoreRankColor(cd.cashier,	cd.cashier + string.Empty);
		if ( cd.addCashier > 0)
		{
			str += "<color=#00ff00>+" + cd.addCashier + "</color>";
		}
		else if ( cd.addCashier < 0)
		{
			str += "<color=#0000ff>" + cd.addCashier + "</color>";
		}
		txt_cashierScore.text	= str;
		size			= txt_cashierScore.rectTransform.sizeDelta;
		size.x			= txt_cashierScore.preferredWidth;
		txt_cashierScore.rectTransform.sizeDelta	= size;
		txt_cashierRank	.text	= ClerkFormulaUtility.ClerkScoreRank(cd.cashier);
		str	=	ClerkFormulaUtility.AddClerkScoreRankColor(cd.eloq,	cd.eloq + string.Empty);
		if ( cd.addEloq > 0)
		{
			str += "<color=#00ff00>+" + cd.addEloq + "</color>";
		}
		else if ( cd.addEloq < 0)
		{
			str += "<color=#0000ff>" + cd.addEloq + "</color>";
		}
		txt_eloqScore	.text	= str;
		size			= txt_eloqScore.rectTransform.sizeDelta;
		size.x			= txt_eloqScore.preferredWidth;
		txt_eloqScore.rectTransform.sizeDelta	= size;
		txt_eloqRank	.text	= ClerkFormulaUtility.ClerkScoreRank(cd.eloq);
		str	=	ClerkFormulaUtility.AddClerkScoreRankColor(cd.arrange,	cd.arrange + string.Empty);
		if ( cd.addArrange > 0)
		{
			str += "<color=#00ff00>+" + cd.addArrange + "</color>";
		}
		else if ( cd.addArrange < 0)
		{
			str += "<color=#0000ff>" + cd.addArrange + "</color>";
		}
		txt_arrangeScore.text	= str;
		size			= txt_arrangeScore.rectTransform.sizeDelta;
		size.x			= txt_arrangeScore.preferredWidth;
		txt_arrangeScore.rectTransform.sizeDelta	= size;
		txt_arrangeRank	.text	= ClerkFormulaUtility.ClerkScoreRank(cd.arrange);
		str	=	ClerkFormulaUtility.AddClerkScoreRankColor(cd.carry,	cd.carry + string.Empty);
		if ( cd.addCarry > 0)
		{
			str += "<color=#00ff00>+" + cd.addCarry + "</color>";
		}
		else if ( cd.addCarry < 0)
		{
			str += "<color=#0000ff>" + cd.addCarry + "</color>";
		}
		txt_carryScore.text	= str;
		size			= txt_carryScore.rectTransform.sizeDelta;
		size.x			= txt_carryScore.preferredWidth;
		txt_carryScore.rectTransform.sizeDelta	= size;
		txt_carryRank	.text	= ClerkFormulaUtility.ClerkScoreRank(cd.carry);
		str	=	ClerkFormulaUtility.AddClerkScoreRankColor(cd.restock,	cd.restock + string.Empty);
		if ( cd.addRestock > 0)
		{
			str += "<color=#00ff00>+" + cd.addRestock + "</color>";
		}
		else if ( cd.addRestock < 0)
		{
			str += "<color=#0000ff>" + cd.addRestock + "</color>";
		}
		txt_restockScore.text	= str;
		size			= txt_restockScore.rectTransform.sizeDelta;
		size.x			= txt_restockScore.preferredWidth;
		txt_restockScore.rectTransform.sizeDelta	= size;
		txt_restockRank	.text	= ClerkFormulaUtility.ClerkScoreRank(cd.restock);

		// Slots below skillMaxCount are shown, filled with a skill or with -1 when the candidate
		// has fewer skills, and the rest are hidden. For example, skillMaxCount 3 with one skill
		// gives slot 0 the skill, slots 1–2 -1 and slots 3–5 hidden.
		for ( int i = 0; i < 6; i++)
		{
			var	cspUI	= skillList[i];

			if ( i < cd.skillMaxCount)
			{
				if ( i < cd.skills.Count)
				{
					cspUI.setData( cd.skills[i]);
				}
				else
				{
					cspUI.setData( -1);
				}

				cspUI.ShowUI();
				cspUI.SetSelect( false);
			}
			else
			{
				cspUI.HideUI();
			}
		}

		selectItem	= null;
		tipUI.HideUI();

		// Sign is enabled only when Coin covers this candidate's sign cost and GameManager still
		// has room under MaxClerkCount.
		int	cost	= ClerkFormulaUtility.GetClerkSignCost( cd);
		if ( BaseSingle<GameManager>.GetInstance().Coin >= cost &&
			BaseSingle<GameManager>.GetInstance().MaxClerkCount >
			BaseSingle<GameManager>.GetInstance().GetClerkDic().Count)
		{
			btn_sign.interactable	= true;
		}
		else
		{
			btn_sign.interactable	= false;
		}
	}

	/// <summary>
	/// The closure captures this slot. Clicking the selected slot again deselects it and hides the
	/// tip; clicking another slot moves the selection and shows that slot's cpVO in the shared tip.
	/// </summary>
	private void	AddItemListener( ClerkSkillItemUI item)
	{
		item.OnClick.AddListener(delegate( EventData e)
		{
			if ( selectItem == item)
			{
				item.SetSelect( false);
				tipUI.HideUI();

				selectItem	= null;
			}
			else
			{
				if ( selectItem != null)
				{
					selectItem.SetSelect( false);
				}

				selectItem	= item;

				selectItem.SetSelect( true);
				tipUI.ShowUI();
				tipUI.SetData( selectItem.cpVO);
			}
		});
	}

}
