/*
 * Runs a store visitor as a chain of pooled behavior objects, each installing a per-frame step in
 * fun that Update runs. The base class supplies horizontal walking with an arrival callback, a
 * walk to the backstage edge, and a coroutine for floating tips. Passing visitors walk the street
 * to x = 440 and are either recycled or sent to findNeed, which picks shopping, visiting a case,
 * paying or leaving. Payment queues the visitor, waits for a counter given through TakeCounter,
 * runs a progress bar and walks out. Leaving returns unpaid items to storage, and quest looks at a
 * random stocked case before leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 店铺拜访者行为基类。
/// </summary>
public class BaseStoreVisitorBehavior
{
	/// <summary>
	/// 拜访者缓存池。
	/// </summary>
	private static Dictionary<StoreVisitorBehaviorType, List<BaseStoreVisitorBehavior>> behaviorPool = new Dictionary<StoreVisitorBehaviorType, List<BaseStoreVisitorBehavior>> ();
	/// <summary>
	/// 拜访者类型。
	/// </summary>
	public StoreVisitorBehaviorType type;
	/// <summary>
	/// 拜访者实体。
	/// </summary>
	protected StoreVisitorEntity visitorEty;

	/// <summary>
	/// 每一帧会执行的方法。
	/// </summary>
	protected System.Action fun;
	/// <summary>
	/// These hold the destination x and the signed speed of the current walk. moveDir is +moveSpeed
	/// when walking right and -moveSpeed when walking left.
	/// </summary>
	private float targetX;
	private float moveDir;

	/// <summary>
	/// 排队结账等待时间。
	/// </summary>
	private float taskWaitTime;
	/// <summary>
	/// 移动中的当前位置。
	/// </summary>
	private Vector2 oriPos;
	/// <summary>
	/// 移动结束后的回调方法。
	/// </summary>
	private System.Action callBackFun;

	public BaseStoreVisitorBehavior ()
	{
	}

	/// <summary>
	/// 返回一个拜访者行为。
	/// </summary>
	/// <returns>The new behavior.</returns>
	/// <param name="type">Type.</param>
	public static BaseStoreVisitorBehavior GetNewBehavior (StoreVisitorBehaviorType type)
	{
		// Each type maps to its class. Wait and unknown types get a plain base behavior with no
		// step, so the visitor stands still.
		switch (type) {
		case StoreVisitorBehaviorType.wait:
			return new BaseStoreVisitorBehavior ();
		case StoreVisitorBehaviorType.payment:
			return new SVPaymentBehavior ();
		case StoreVisitorBehaviorType.shopping:
			return new SVShoppingBehavior ();
		case StoreVisitorBehaviorType.leave:
			return new SVLeaveBehavior ();
		case StoreVisitorBehaviorType.passStore:
			return new SVPassStoreBehavior ();
		case StoreVisitorBehaviorType.visitCase:
			return new SVVisitCaseBehavior ();
		case StoreVisitorBehaviorType.findNeed:
			return new SVFindNeedBehavior ();
		case StoreVisitorBehaviorType.quest:
			return new SVQuestBehavior ();
		default:
			return new BaseStoreVisitorBehavior ();
		}
	}

	/// <summary>
	/// 返回一个拜访者行为。
	/// </summary>
	/// <returns>The behavior.</returns>
	/// <param name="type">Type.</param>
	public static BaseStoreVisitorBehavior GetBehavior (StoreVisitorBehaviorType type)
	{
		List<BaseStoreVisitorBehavior> list;
		// A type's list is created on first use. The oldest recycled instance is reused before a
		// new one is made.
		if (!behaviorPool.TryGetValue (type, out list)) {
			list = new List<BaseStoreVisitorBehavior> ();
			behaviorPool.Add (type, list);
		}
		BaseStoreVisitorBehavior behavior;
		if (list.Count > 0) {
			behavior = list [0];
			list.RemoveAt (0);
		} else {
			behavior = GetNewBehavior (type);
		}
		return behavior;
	}

	public static T GetBehavior<T> (StoreVisitorBehaviorType type) where T:BaseStoreVisitorBehavior
	{
		BaseStoreVisitorBehavior b = GetBehavior (type);
		// Yields null if the pooled instance is not a T.
		return b as T;
	}

	/// <summary>
	/// 回收拜访者行为。
	/// </summary>
	/// <param name="behavior">Behavior.</param>
	public static void RecoveryBehavior (BaseStoreVisitorBehavior behavior)
	{
		List<BaseStoreVisitorBehavior> list;
		// Instances go back under their own type, so a behavior is only reused for the type set in
		// its constructor.
		if (!behaviorPool.TryGetValue (behavior.type, out list)) {
			list = new List<BaseStoreVisitorBehavior> ();
			behaviorPool.Add (behavior.type, list);
		}
		list.Add (behavior);
	}

	/// <summary>
	/// 更新方法。
	/// </summary>
	public virtual void Update ()
	{
		if (fun != null) {
			fun ();
		}
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	/// <param name="_visitorEty">Visitor ety.</param>
	public virtual void EnterBehavior (StoreVisitorEntity _visitorEty)
	{
		// Subclasses call this first, so visitorEty is set before they start walking.
		visitorEty = _visitorEty;
	}

	/// <summary>
	/// 退出行为。
	/// </summary>
	public virtual void ExitBehavior ()
	{
		// Clearing fun and callBackFun stops any walk in progress, so a recycled instance starts
		// idle.
		visitorEty = null;
		fun = null;
		callBackFun = null;
	}

	/// <summary>
	/// 行走到后台。
	/// </summary>
	protected void MoveToBackstage (System.Action _moveCallBackFun)
	{
		// On layer 6, the layer SVLeaveBehavior moves visitors to, the walk always ends at x =
		// 440.
		if (visitorEty.layerIndex == 6) {
			MoveToPos (440, _moveCallBackFun);
		} else {
			Vector2 pos = visitorEty.transform.anchoredPosition;
			// Otherwise the nearer side is taken: x = 120 walks to 440 and x = -50 walks to -440.
			// Outside -440..440 no walk is started and the callback is not installed.
			if (pos.x > 0 && pos.x <= 440) {
				MoveToPos (440, _moveCallBackFun);
			} else if (pos.x <= 0 && pos.x >= -440) {
				MoveToPos (-440, _moveCallBackFun);
			}
		}
	}

	/// <summary>
	/// 移动到指定的横向位置。
	/// </summary>
	protected void MoveToPos (float _targetX, System.Action _moveCallBackFun)
	{
		// The start is read from the current position, so a new MoveToPos replaces any walk in
		// progress.
		targetX = _targetX;
		oriPos = visitorEty.transform.anchoredPosition;
		// The sprite is flipped to face right when walking right. An equal target counts as
		// leftward and is reached on the first step.
		if (_targetX > oriPos.x) {
			moveDir = visitorEty.moveSpeed;
			visitorEty.SetFlipX (true);
		} else {
			moveDir = -visitorEty.moveSpeed;
			visitorEty.SetFlipX (false);
		}
		callBackFun = _moveCallBackFun;
		// The callback is not run here. It becomes fun on arrival, so it runs on the frame after
		// the one that reaches the target.
		fun = MoveFun;
	}

	private void MoveFun ()
	{
		// Overshoot is clamped. At speed 100 with a 0.1-second frame, x = 435 would step to 445
		// and is set to 440 instead.
		oriPos.x += Time.deltaTime * moveDir;
		if (moveDir > 0) {
			if (oriPos.x >= targetX) {
				oriPos.x = targetX;
				if (callBackFun != null) {
					fun = callBackFun;
				} else {
					fun = null;
				}
				callBackFun = null;
			}
		} else if (oriPos.x <= targetX) {
			oriPos.x = targetX;
			if (callBackFun != null) {
				fun = callBackFun;
			} else {
				fun = null;
			}
			callBackFun = null;
		}
		// Written every frame, including the arrival frame, so the visitor ends exactly on
		// targetX.
		visitorEty.transform.anchoredPosition = oriPos;
	}

	/// <summary>
	/// 更新移动速度。
	/// </summary>
	public void RefreshMoveSpeed ()
	{
		// Keeps the current direction but applies the visitor's present speed. Before any walk,
		// moveDir is 0 and this picks the leftward sign.
		if (moveDir > 0) {
			moveDir = visitorEty.moveSpeed;
		} else {
			moveDir = -visitorEty.moveSpeed;
		}
	}

	/// <summary>
	/// 飘字提示显示。
	/// </summary>
	/// <param name="tips">Tips.</param>
	protected IEnumerator FlyTips (Dictionary<string, int> tips)
	{
		// Nothing is shown on hidden layers, but the dictionary is still cleared at the end.
		if (visitorEty.IsShowLayer) {
			Transform parent = visitorEty.assets.transfrom.parent;
			Vector2 pos = visitorEty.assets.transfrom.anchoredPosition;
			pos.y += 100;
			// The keys are copied so that tips[key] can be changed while looping.
			List<string> kList = new List<string> (tips.Keys);
			while (kList.Count > 0) {
				string key = kList [0];
				float desTime = 1;
				RectTransform tip;
				// Each of the four known keys gives one tip. addRating ignores its value and lasts
				// 2 seconds instead of 1.
				if (key == "addPraise") {
					tip = StoreEntityTipsUI.GetNewRatingTipEntity (tips [key]);
					kList.RemoveAt (0);
				} else if (key == "addCoin") {
					tip = StoreEntityTipsUI.GetTipsCoinEntity (tips [key]);
					kList.RemoveAt (0);
				} else if (key == "addMoney") {
					tip = StoreEntityTipsUI.GetNewCashTipEntity (tips [key]);
					kList.RemoveAt (0);
				} else if (key == "addRating") {
					tip = StoreEntityTipsUI.GetTipEntity ("TipsRating2");
					desTime = 2;
					kList.RemoveAt (0);
				} else {
					// Any other key goes to GetBuyPropsTipEntity once per unit of its value. For
					// example, {addMoney: 50, k: 2} shows three tips 0.3 s apart.
					tip = StoreEntityTipsUI.GetBuyPropsTipEntity (key);
					tips [key] = tips [key] - 1;
					if (tips [key] <= 0) {
						kList.RemoveAt (0);
					}
				}
				tip.SetParent (parent);
				tip.anchoredPosition = pos;
				tip.localScale = Vector3.one;
				// Each tip destroys itself after desTime seconds, separately from this loop.
				Object.Destroy (tip.gameObject, desTime);
				yield return new WaitForSeconds (0.3f);
			}
		}
		// This empties the caller's own dictionary, since it is passed by reference.
		tips.Clear ();
	}
}

#region 拜访者行为类型

/// <summary>
/// 发现商品区域有可买的商品或者可做的活动。
/// </summary>
public class SVFindNeedBehavior : BaseStoreVisitorBehavior
{
	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public SVFindNeedBehavior ()
	{
		type = StoreVisitorBehaviorType.findNeed;
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	/// <param name="_visitorEty">Visitor ety.</param>
	public override void EnterBehavior (StoreVisitorEntity _visitorEty)
	{
		base.EnterBehavior (_visitorEty);
		// The choice is made on the first Update after entering.
		fun = FindNextDo;
	}

	#region ***** 核心功能 *****

	/// <summary>
	/// 找到要进行的任务。
	/// </summary>
	private void FindNextDo ()
	{
		List<StoreVisitorBehaviorType> tempList = new List<StoreVisitorBehaviorType> ();
		// Shopping and visiting a case are equally likely when both have entries. Random.Range
		// with int bounds excludes the upper bound, so the index is 0 or 1.
		if (visitorEty.data.targetDic.Count > 0) {
			tempList.Add (StoreVisitorBehaviorType.shopping);
		}
		if (visitorEty.data.visitCaseDic.Count > 0) {
			tempList.Add (StoreVisitorBehaviorType.visitCase);
		}
		if (tempList.Count > 0) {
			visitorEty.ChangeBehavior (tempList [Random.Range (0, tempList.Count)]);
		} else if (visitorEty.data.shoppingDic.Count > 0) {
			visitorEty.ChangeBehavior (StoreVisitorBehaviorType.payment);
		} else {
			visitorEty.ChangeBehavior (StoreVisitorBehaviorType.leave);
		}
	}

	#endregion
}

/// <summary>
/// 离开的行为。
/// </summary>
public class SVLeaveBehavior : BaseStoreVisitorBehavior
{
	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public SVLeaveBehavior ()
	{
		type = StoreVisitorBehaviorType.leave;
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	/// <param name="_visitorEty">Visitor ety.</param>
	public override void EnterBehavior (StoreVisitorEntity _visitorEty)
	{
		base.EnterBehavior (_visitorEty);
		// Goods taken but not paid for are returned to storeCount before the walk starts.
		RecoveryProps ();

		// From inside the store the visitor first reaches an edge and then switches to the street
		// layer. Already on layer 6, it walks straight off to the left.
		if (visitorEty.layerIndex != 6) {

			MoveToBackstage (MoveToStreetCallBack);
		} else {
			MoveToPos (-440, MoveLeaveCallBack);
		}
	}

	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

	/// <summary>
	/// 回收商品。
	/// </summary>
	private void RecoveryProps ()
	{
		Dictionary<int, int> shoppingDic = visitorEty.data.shoppingDic;
		GameManager gameMgr = BaseSingle<GameManager>.GetInstance ();
		// Each entry maps a product id to a count, which is added back as is. For example, {7: 2}
		// raises that product's storeCount by 2.
		foreach (int key in shoppingDic.Keys) {
			StorePropsInfoData pInfo = gameMgr.GetStorePropsInfoData (key);
			pInfo.storeCount += shoppingDic [key];
		}
		visitorEty.data.shoppingDic.Clear ();
	}

	#region ***** 核心功能 *****

	private void MoveToStreetCallBack ()
	{
		Vector2 pos = visitorEty.transform.anchoredPosition;
		// Whichever edge MoveToBackstage reached, the visitor is placed at x = 440 on floor 0,
		// layer 6, and then walks to -440.
		pos.x = 440;
		visitorEty.transform.anchoredPosition = pos;
		visitorEty.ChangeLayer (0, 6);
		MoveToPos (-440, MoveLeaveCallBack);
	}

	private void MoveLeaveCallBack ()
	{
		// Recovery ends the visitor, and no further step is installed.
		visitorEty.Recovery ();
	}

	#endregion
}

/// <summary>
/// 路过店铺。
/// </summary>
public class SVPassStoreBehavior : BaseStoreVisitorBehavior
{
	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public SVPassStoreBehavior ()
	{
		type = StoreVisitorBehaviorType.passStore;
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	/// <param name="_visitorEty">Visitor ety.</param>
	public override void EnterBehavior (StoreVisitorEntity _visitorEty)
	{
		base.EnterBehavior (_visitorEty);
		// Walks the street from wherever it was placed to x = 440.
		MoveToPos (440, PassByStoreCallBack);
	}

	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

	#region ***** 核心功能 *****

	/// <summary>
	/// 路过商店。
	/// </summary>
	private void PassByStoreCallBack ()
	{
		// A visitor with no target products and no cases to visit is recycled at 440 without
		// entering.
		if (visitorEty.data.targetDic.Count <= 0 && visitorEty.data.visitCaseDic.Count <= 0) {
			visitorEty.Recovery ();
		} else {
			// isNew is cleared after the first showing, so the new-visitor UI appears once for
			// each visitor data.
			if (visitorEty.data.sviDA.isNew) {
				// 显示商店拜访者提示。
				ShowNewVisitorUI.ShowShowNewVisitorUI(visitorEty.data.sviDA.vVO);
				visitorEty.data.sviDA.isNew = false;
			}
			visitorEty.ChangeBehavior (StoreVisitorBehaviorType.findNeed);
		}
	}

	private void LeaveCallBack ()
	{
		visitorEty.Recovery ();
	}

	#endregion
}

/// <summary>
/// 结账的行为。
/// </summary>
public class SVPaymentBehavior : BaseStoreVisitorBehavior
{
	/// <summary>
	/// 占用的结帐台。
	/// </summary>
	private SCBaseCounterFunctionData occupyCounter;
	/// <summary>
	/// 等待结账的时间。
	/// </summary>
	private float waitTime;
	/// <summary>
	/// 结账进度条。
	/// </summary>
	private SliderUI sldUI;
	/// <summary>
	/// 结账总时间。
	/// </summary>
	private float paymentTime;
	/// <summary>
	/// 消耗的结账时间。
	/// </summary>
	private float processTime;

	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public SVPaymentBehavior ()
	{
		type = StoreVisitorBehaviorType.payment;
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	/// <param name="_visitorEty">Visitor ety.</param>
	public override void EnterBehavior (StoreVisitorEntity _visitorEty)
	{
		base.EnterBehavior (_visitorEty);

		MoveToBackstage (MoveToStageCallBack);
		// The patience timer is loaded on entry but only counts down once the visitor reaches its
		// queue spot.
		waitTime = BaseSingle<MyStoreManager>.GetInstance ().PaymentFeedbackTime;
	}

	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

	#region ***** 核心功能 *****

	/// <summary>
	/// 移动到前台回调方法。
	/// </summary>
	private void MoveToStageCallBack ()
	{
		Vector2 pos = visitorEty.transform.anchoredPosition;
		pos.x = 440;
		visitorEty.transform.anchoredPosition = pos;
		visitorEty.ChangeLayer (0, 0);

		List<SVPaymentBehavior> visitorList = BaseSingle<MyStoreManager>.GetInstance ().waitToPaymentVisitorList;
		visitorList.Add (this);
		// Joining appends to the shared queue, so the index is the new count. The 3rd in line
		// stands at 158 + 3 * 30 = 248, and from the 10th on the spot is capped at 440.
		int index = visitorList.Count;
		float targetPosX = 158 + index * 30;
		targetPosX = Mathf.Min (targetPosX, 440);
		MoveToPos (targetPosX, MoveToWaitPosCallBack);
		// Listeners are told a payer is waiting. A counter is handed over later through
		// TakeCounter.
		BaseSingle<EventManager>.GetInstance ().Send ("HAS_VISITOR_PAYMENT");
	}

	/// <summary>
	/// 前面的有帮客人结账后，重新排后面客人的位置。
	/// </summary>
	public void ResetWaitPos ()
	{
		List<SVPaymentBehavior> visitorList = BaseSingle<MyStoreManager>.GetInstance ().waitToPaymentVisitorList;
		// Uses the visitor's current slot once those ahead have left. If the visitor is no longer
		// in the list, IndexOf gives -1 and the spot is 158.
		int index = visitorList.IndexOf (this) + 1;
		float targetPosX = 158 + index * 30;
		targetPosX = Mathf.Min (targetPosX, 440);
		MoveToPos (targetPosX, MoveToWaitPosCallBack);
	}

	/// <summary>
	/// 占用结帐台。
	/// </summary>
	public void TakeCounter (SCBaseCounterFunctionData counter)
	{
		// Starting a new walk replaces WaitingPay, so the patience penalty can no longer fire once
		// a counter is taken.
		occupyCounter = counter;
		occupyCounter.isPaymenting = true;
		// The visitor stops 20 units right of the counter's item.
		MoveToPos (occupyCounter.sfcEtyDA.itemUI.transfrom.anchoredPosition.x + 20, MoveToCounterCallBack);
	}

	/// <summary>
	/// 移动到结账台的回调方法。
	/// </summary>
	private void MoveToCounterCallBack ()
	{
		sldUI = SliderUI.GetNewEntity ();
		sldUI.SetParent (visitorEty.transform);
		sldUI.transfrom.anchoredPosition = new Vector2 (0, 130);
		// The bar sits 130 above the visitor and, as first sibling, draws behind the visitor's
		// other children.
		sldUI.transfrom.SetAsFirstSibling ();
		sldUI.SetProgress (0);
		paymentTime = occupyCounter.GetPaymentTime ();
		processTime = paymentTime;
		fun = Payment;
	}

	/// <summary>
	/// 结账中。
	/// </summary>
	private void Payment ()
	{
		// A zero payment time completes on the first frame, so the progress division below never
		// divides by it.
		processTime -= Time.deltaTime;
		if (processTime <= 0) {
			Dictionary<string, int> tips = occupyCounter.CompletePayment (visitorEty);
			float flyTime = 0;
			if (tips != null) {
				if (tips.ContainsKey ("addPraise")) {
					int currPraise = tips ["addPraise"];
					// The visitor's running feedback decides the shown tip. A positive total swaps
					// addPraise for one addRating, a negative total shows -1 and zero shows
					// nothing. For example, feedback -1 plus praise 2 gives 1 and a rating tip.
					visitorEty.data.feedback += currPraise;
					if (visitorEty.data.feedback > 0) {
						tips.Remove ("addPraise");
						tips.Add ("addRating", 1);
					} else if (visitorEty.data.feedback < 0) {
						tips ["addPraise"] = -1;
					} else {
						tips.Remove ("addPraise");
					}
				}

				flyTime = 0.3f * tips.Count;
				// The coroutine runs on GameRunner.CurrMainRunner because this behavior is not a
				// MonoBehaviour. The tips are parented beside the visitor, so they stay in place
				// while it walks off.
				GameRunner.CurrMainRunner.StartCoroutine (FlyTips (tips));
			}
			occupyCounter = null;

			// The img_backet child is turned on once payment is done.
			visitorEty.assets.transfrom.Find ("img_backet").gameObject.SetActive (true);
			GameEntityTalkUtility.ShowVisitor_Payment_Talk (visitorEty);

			sldUI.CleanUp ();
			sldUI = null;
			// The walk out starts next frame through MoveToLeave, which heads to -440 and then
			// recycles the visitor.
			fun = MoveToLeave;
		} else {
			// Progress is elapsed time over total time: a total of 4 with 1 remaining gives 0.75.
			sldUI.SetProgress ((paymentTime - processTime) / paymentTime);
		}
	}

	private void MoveToLeave ()
	{
		MoveToPos (-440, MoveLeaveCallBack);
	}

	private void MoveLeaveCallBack ()
	{
		visitorEty.Recovery ();
	}

	/// <summary>
	/// 移动到等待位置的回调方法。
	/// </summary>
	private void MoveToWaitPosCallBack ()
	{
		// Zero or used-up patience leaves the visitor idle at its spot. This also keeps the
		// penalty from repeating after ResetWaitPos.
		if (waitTime > 0) {
			fun = WaitingPay;
		} else {
			fun = null;
		}
	}

	/// <summary>
	/// 等待支付时间。
	/// </summary>
	private void WaitingPay ()
	{
		waitTime -= Time.deltaTime;
		if (waitTime <= 0) {
			// 滞留超时惩罚
			visitorEty.data.feedback += BaseSingle<FeedbackManager>.GetInstance ().Add排队结账Feedback (visitorEty.data.sviDA.vVO.icon);

			RectTransform ratingTip = StoreEntityTipsUI.GetNewRatingTipEntity (-1);
			Vector2 pos = visitorEty.assets.transfrom.anchoredPosition;
			ratingTip.SetParent (visitorEty.assets.transfrom.parent);
			pos.y += 100;
			ratingTip.anchoredPosition = pos;
			ratingTip.localScale = Vector3.one;
			Object.Destroy (ratingTip.gameObject, 1);

			GameEntityTalkUtility.ShowVisitor_Wait_Payment_Talk (visitorEty);
			// Clearing fun applies the penalty once, and the visitor stays in line.
			fun = null;
		}
	}

	#endregion
}

/// <summary>
/// 柜台询问。
/// </summary>
public class SVQuestBehavior : BaseStoreVisitorBehavior
{
	/// <summary>
	/// 目标货柜。
	/// </summary>
	private StoreCaseBoxEntityData targetBox;
	/// <summary>
	/// 等待时间。
	/// </summary>
	private float waitTime;

	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public SVQuestBehavior ()
	{
		type = StoreVisitorBehaviorType.quest;
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	/// <param name="_visitorEty">Visitor ety.</param>
	public override void EnterBehavior (StoreVisitorEntity _visitorEty)
	{
		base.EnterBehavior (_visitorEty);

		List<StorePropsInfoData> pIDList = QuestFormulaUtility.GetOnCaseProps ();
		// 如果上架的商品数量小于0，直接离开。
		if (pIDList.Count <= 0) {
			// With nothing on a case, the visitor is recycled inside EnterBehavior and no step is
			// installed.
			visitorEty.Recovery ();
		} else {
			// One on-case product is picked at random, and its case box becomes the target.
			targetBox = BaseSingle<MyStoreManager>.GetInstance ().GetStoreCaseBoxEtyData (pIDList [Random.Range (0, pIDList.Count)].caseBoxPos);
			// The layer change waits for the first Update.
			fun = ChangeBoxLayer;
		}
	}

	#region ***** 核心功能 *****
	private void ChangeBoxLayer ()
	{
		visitorEty.ChangeLayer (targetBox.floorIndex, targetBox.GetCaseLayer ());
		// The visitor stands up to 30 units either side of the product. For example, a product at
		// 200 gives a spot between 170 and 230.
		float targetPosX = visitorEty.GetPropsPosX (targetBox) + Random.Range (-30.0f, 30.0f);
		MoveToPos (targetPosX, MoveToCasePropsCallBack);
	}

	/// <summary>
	/// 搜索位置的观看。
	/// </summary>
	private void MoveToCasePropsCallBack ()
	{
		// After arriving, the visitor stays 5 seconds and then switches to leave.
		waitTime = 5;
		fun = WaitToQuest;
	}

	private void WaitToQuest ()
	{
		waitTime -= Time.deltaTime;
		if (waitTime <= 0) {
			visitorEty.ChangeBehavior (StoreVisitorBehaviorType.leave);
		}
	}

	#endregion
}

#endregion
