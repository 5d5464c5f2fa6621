/*
 * Drives one delivery truck through a cycle of pooled behavior objects. Stocking builds the cargo
 * from the manager's pending order list and charges the money. Come slides the truck right to x =
 * 0 and announces arrival, and wait holds it there until StoreTruckMgr switches it to leave after
 * discharge. Leave slides it on to x = 550 and hands it back to its manager. StoreTruckEntity owns
 * the truck image and talk bubble and runs one multicast per-frame delegate: it holds the current
 * behavior's Update plus, while a bubble is showing, the bubble's one-second timer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

#region 拜访店铺者汽车行为

/// <summary>
/// 汽车进店行为。
/// </summary>
public class STComeBehavior : BaseStoreTruckBehavior
{
	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public STComeBehavior ()
	{
		// ChangeBehavior compares against this type, and the pool files instances under it.
		type = StoreTruckBehaviorType.come;
	}
	/// <summary>
	/// 进入行为。
	/// </summary>
	public override void EnterBehavior (StoreTruckEntity _truckEty)
	{
		base.EnterBehavior (_truckEty);

		// Only the per-frame step is stored here, and the drive begins on the entity's next
		// Update.
		fun = MoveToStore;
	}

	/// <summary>
	/// 退出行为。
	/// </summary>
	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

	#region ***** 核心功能 *****

	private void MoveToStore ()
	{
		Vector2 pos = truckEty.transform.anchoredPosition;
		// Speed is in anchored units per second, so at the default moveSpeed of 200 the 550-unit
		// drive takes 2.75 seconds.
		pos.x += Time.deltaTime * truckEty.moveSpeed;
		// The truck starts at x = -550 and stops at x = 0, where its last step is snapped.
		if (pos.x >= 0) {
			pos.x = 0;
			truckEty.transform.anchoredPosition = pos;
			truckEty.ShowTalk ("到货了!");
			// The delivered data is queued on the store side and TRUCK_ARRIVE lets listeners
			// react. The switch to wait removes this step, so arrival is reported once.
			BaseSingle<MyStoreManager>.GetInstance ().arriveTruckList.Add (truckEty.data);
			BaseSingle<EventManager>.GetInstance ().Send ("TRUCK_ARRIVE");
			truckEty.ChangeBehavior (StoreTruckBehaviorType.wait);
		} else {
			truckEty.transform.anchoredPosition = pos;
		}
	}

	#endregion
}

/// <summary>
/// 汽车离开行为。
/// </summary>
public class STLeaveBehavior : BaseStoreTruckBehavior
{
	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public STLeaveBehavior ()
	{
		type = StoreTruckBehaviorType.leave;
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	public override void EnterBehavior (StoreTruckEntity _truckEty)
	{
		base.EnterBehavior (_truckEty);

		fun = MoveToLeave;
	}

	/// <summary>
	/// 退出行为。
	/// </summary>
	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

	#region ***** 核心功能 *****

	private void MoveToLeave ()
	{
		Vector2 pos = truckEty.transform.anchoredPosition;
		// Leaving keeps the same rightward direction, from x = 0 on to 550.
		pos.x += Time.deltaTime * truckEty.moveSpeed;
		if (pos.x >= 550) {
			pos.x = 550;
			// Recovery makes the manager clean up this entity, which exits and recycles this
			// behavior within this call.
			truckEty.Recovery ();
		} else {
			truckEty.transform.anchoredPosition = pos;
		}
	}

	#endregion
}

/// <summary>
/// 卸货的行为。
/// </summary>
public class STStockingBehavior : BaseStoreTruckBehavior
{
	/// <summary>
	/// 进货花费时间.
	/// </summary>
	private float stockingTime;

	/// <summary>
	/// 初始化强制行为类型。
	/// </summary>
	public STStockingBehavior ()
	{
		type = StoreTruckBehaviorType.stocking;
	}

	/// <summary>
	/// 进入行为。
	/// </summary>
	public override void EnterBehavior (StoreTruckEntity _truckEty)
	{
		base.EnterBehavior (_truckEty);

		// Because the timer starts at zero, the countdown below is already due and the order is
		// placed on the first frame.
		stockingTime = 0;
		fun = Stocking;
	}

	private void Stocking ()
	{
		stockingTime -= Time.deltaTime;

		if (stockingTime <= 0) {
			StoreTruckEntityData da = truckEty.data;
			// A fresh list replaces any earlier cargo on this data object.
			da.props = new List<PropsData> ();
			List<StorePropsInfoData> pList = BaseSingle<MyStoreManager>.GetInstance ().needPlaceAnOrderProps;
			int cost = 0;
			int count = 0;
			// Each pending entry becomes one cargo line of PurchaseCount units. For example, 3
			// units at cost 20 plus 2 at cost 5 give count 5 and cost 70.
			foreach (StorePropsInfoData p in pList) {
				PropsVO pvo = p.pVO;
				int c = p.PurchaseCount;
				cost += c * pvo.cost;
				count += c;
				PropsData pd = new PropsData ();
				pd.id = pvo.id;
				pd.count = c;
				da.props.Add (pd);
			}
			// Money is deducted in one sum before the truck drives in. The pending list is read
			// here but not cleared.
			BaseSingle<GameManager>.GetInstance ().Money -= cost;
			// Switching to come recycles this behavior, but the tip below uses only locals, so it
			// still runs.
			truckEty.ChangeBehavior (StoreTruckBehaviorType.come);

			EventData ed = new EventData ("ADD_STORE_TIPS");
			ed.SetParameter ("tips", "进货" + count + "件商品，花费<color=#ff0000> " + cost + " </color>元!");
			ed.Send ();
			ed.CleanUp ();
		}
	}
}

#endregion

/// <summary>
/// 送货的卡车实体。
/// </summary>
public class StoreTruckEntity
{
	/// <summary>
	/// 自身实体管理类。
	/// </summary>
	private StoreTruckMgr mgr;
	/// <summary>
	/// 图片。
	/// </summary>
	private TruckImageUI assets;
	/// <summary>
	/// 说话框。
	/// </summary>
	private TalkUI talkUI;
	/// <summary>
	/// 数据。
	/// </summary>
	public StoreTruckEntityData data;

	/// <summary>
	/// 说话时间。
	/// </summary>
	private float talkTime;

	/// <summary>
	/// 当前行为。
	/// </summary>
	private BaseStoreTruckBehavior currBehavior;
	/// <summary>
	/// 行为的执行方法。
	/// </summary>
	private System.Action behaviorFun;

	/// <summary>
	/// 移动速度。
	/// </summary>
	public float moveSpeed = 200;

	/// <summary>
	/// Creates the truck image and attaches the hidden talk bubble to it at (102, 135), so the
	/// bubble moves with the truck. The caller still has to parent and position the image.
	/// </summary>
	public StoreTruckEntity (StoreTruckEntityData da, StoreTruckMgr _mgr)
	{
		mgr = _mgr;
		data = da;
		assets = TruckImageUI.GetNewEntity ();
		assets.SetAssets ("truck");
		talkUI = TalkUI.GetNewEntity ();
		talkUI.SetParent (assets.transfrom);
		talkUI.transfrom.localScale = Vector3.one;
		talkUI.transfrom.anchoredPosition = new Vector2 (102, 135);
		talkUI.HideUI ();
	}

	/// <summary>
	/// 变更行为。
	/// </summary>
	public void ChangeBehavior (StoreTruckBehaviorType type)
	{
		// Asking again for the current type does nothing, so a running behavior is not restarted.
		if (currBehavior != null) {
			if (currBehavior.type == type) {
				return;
			}
			// The old Update is unsubscribed before exit and recycling, so this truck no longer
			// runs the pooled object. Delegates are immutable, so when this is called from inside
			// behaviorFun the current frame finishes with the old list and the new behavior first
			// runs next frame.
			behaviorFun -= currBehavior.Update;
			currBehavior.ExitBehavior ();
			BaseStoreTruckBehavior.RecoveryBehavior (currBehavior);
		}
		currBehavior = BaseStoreTruckBehavior.GetBehavior (type);
		behaviorFun += currBehavior.Update;
		currBehavior.EnterBehavior (this);
	}

	/// <summary>
	/// 返回当前的行为类型。
	/// </summary>
	/// <returns>The curr behavior type.</returns>
	public StoreTruckBehaviorType GetCurrBehaviorType ()
	{
		// Before any behavior is set, the truck reports wait.
		if (currBehavior == null) {
			return StoreTruckBehaviorType.wait;
		}
		return currBehavior.type;
	}

	/// <summary>
	/// 显示卡车说话。
	/// </summary>
	/// <param name="str">String.</param>
	public void ShowTalk (string str)
	{
		talkUI.SetTalkString (str);
		talkUI.ShowUI ();
		talkTime = 1;
		// Removing first keeps at most one timer subscribed, so repeated calls just restart the
		// one-second countdown.
		behaviorFun -= WaitTalkOver;
		behaviorFun += WaitTalkOver;
	}

	/// <summary>
	/// 等待说话结束。
	/// </summary>
	private void WaitTalkOver ()
	{
		talkTime -= Time.deltaTime;
		if (talkTime <= 0) {
			talkUI.HideUI ();
			behaviorFun -= WaitTalkOver;
		}
	}

	/// <summary>
	/// Runs each subscribed step once per frame; StoreTruckMgr.Update drives this.
	/// </summary>
	public void Update ()
	{
		if (behaviorFun != null) {
			behaviorFun ();
		}
	}

	/// <summary>
	/// 回收卡车。
	/// </summary>
	public void Recovery ()
	{
		// The manager removes this truck's data from its list and then calls CleanUp on this
		// entity.
		mgr.RecoveryTruck ();
	}

	/// <summary>
	/// 设置父物体。
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void SetParent (RectTransform parent)
	{
		assets.SetParent (parent);
		assets.transfrom.localScale = Vector3.one;
	}

	/// <summary>
	/// 返回当前transform组件。
	/// </summary>
	/// <value>The transform.</value>
	public RectTransform transform {
		// Position and sibling order of the truck go through the image's RectTransform.
		get {
			return assets.transfrom;
		}
	}

	/// <summary>
	/// 清理自身数据。
	/// </summary>
	public void CleanUp ()
	{
		talkUI.CleanUp ();
		talkUI = null;
		assets.CleanUp ();
		assets = null;
		// The behavior is exited and recycled before data is cleaned, and clearing behaviorFun
		// also drops any bubble timer.
		if (currBehavior != null) {
			currBehavior.ExitBehavior ();
			BaseStoreTruckBehavior.RecoveryBehavior (currBehavior);
			currBehavior = null;
		}
		data.CleanUp ();
		data = null;
		mgr = null;
		behaviorFun = null;
	}
}
