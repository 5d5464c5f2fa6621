/*
 * Keeps at most one delivery truck at a time and ties it to store events. OpenStore collects the
 * products to reorder and starts a truck. A PLACE_AN_ORDER event starts one only if none exists.
 * DISCHARGE_CARGO_COMPLETE moves the delivered units into stock and sends the truck away.
 * StartStore and StopStore add and remove those two listeners, and Update must be called each
 * frame to drive the truck.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 卡车管理类。
/// </summary>
public class StoreTruckMgr
{
	/// <summary>
	/// 卡车实体。
	/// </summary>
	private StoreTruckEntity truckEty;
	/// <summary>
	/// 商店界面的类。
	/// </summary>
	private StorefrontUI storeUI;

	public StoreTruckMgr (StorefrontUI _storeUI)
	{
		storeUI = _storeUI;
	}

	private void OnDischargeCargoCompleteHandle (EventData e)
	{
		// The event is ignored when no truck exists.
		if (truckEty != null) {
			GameManager gameMgr = BaseSingle<GameManager>.GetInstance ();
			MyStoreManager myStoreMgr = BaseSingle<MyStoreManager>.GetInstance ();
			List<PropsData> pList = truckEty.data.props;
			foreach (PropsData p in pList) {
				StorePropsInfoData spid = gameMgr.GetStorePropsInfoData (p.id);
				// Delivered units always go to storage, and products on sale are then handled by
				// their case's shelf type.
				spid.storeCount += p.count;

				//对上架商品可能进行自动上架。
				if (spid.IsOnSell) {
					StoreCaseBoxEntityData cEtyDA = myStoreMgr.GetStoreCaseBoxEtyData (spid.caseBoxPos);
					if (cEtyDA.shelfFDA.SCType == StoreCaseFunctionType.autoShelf) {
						// An auto-shelf case is filled from storage up to its capacity. For
						// example, capacity 10 with 14 in storage gives caseCount 10.
						spid.caseCount = Mathf.Min (cEtyDA.GetCapacity (),spid.storeCount);
					} else {
						//当补给商品，需要将柜台改为空的柜台。
						if (cEtyDA.HasStock () && !cEtyDA.isClerkCatch && !myStoreMgr.emptyCaseBoxList.Contains (cEtyDA.itemUI)) {
							// The Contains check keeps each case UI listed once, and cases a clerk
							// is already handling are left out.
							myStoreMgr.emptyCaseBoxList.Add (cEtyDA.itemUI);
						}
					}
				}
			}
			// isDC marks the cargo as discharged before the truck drives off to x = 550.
			truckEty.data.isDC = true;
			truckEty.ChangeBehavior (StoreTruckBehaviorType.leave);
		}
	}

	private void OnPlaceAnOrderHandle (EventData e)
	{
		// An order placed while a truck is out does not start another one.
		if (truckEty == null) {
			CreateNewTruck ();
		}
	}

	/// <summary>
	/// 初始化商店数据。
	/// </summary>
	public void InitStoreData ()
	{
	}

	/// <summary>
	/// 清理商店数据。
	/// </summary>
	public void CleanStoreData ()
	{
	}

	/// <summary>
	/// 开始管理商店。
	/// </summary>
	public void StartStore ()
	{
		BaseSingle<EventManager>.GetInstance ().AddListener ("PLACE_AN_ORDER", OnPlaceAnOrderHandle);
		BaseSingle<EventManager>.GetInstance ().AddListener ("DISCHARGE_CARGO_COMPLETE", OnDischargeCargoCompleteHandle);
	}

	/// <summary>
	/// 停止管理商店。
	/// </summary>
	public void StopStore ()
	{
		BaseSingle<EventManager>.GetInstance ().RemoveListener ("PLACE_AN_ORDER", OnPlaceAnOrderHandle);
		BaseSingle<EventManager>.GetInstance ().RemoveListener ("DISCHARGE_CARGO_COMPLETE", OnDischargeCargoCompleteHandle);
	}

	/// <summary>
	/// 更新商店。
	/// </summary>
	public void Update ()
	{
		if (truckEty != null) {
			truckEty.Update ();
		}
	}

	/// <summary>
	/// 开始营业的时候。
	/// </summary>
	public void OpenStore ()
	{
		GameManager gameMgr = BaseSingle<GameManager>.GetInstance ();
		MyStoreManager myStoreMgr = BaseSingle<MyStoreManager>.GetInstance ();
		// The pending list is rebuilt from scratch at each opening. The stocking behavior later
		// reads it to build the cargo.
		myStoreMgr.needPlaceAnOrderProps.Clear ();
		Dictionary<int, StorePropsInfoData> dic = gameMgr.GetStorePropsInfoDic ();
		// 获得停供供应商数据的ID。
		int stopSupplierID = BaseSingle<NewsManager>.GetInstance ().Get停供供应商 ();
		foreach (StorePropsInfoData p in dic.Values) {
			// 过滤未签约商品，购买数量为0，并且为停供商品，的数据。
			if (p.isSign && p.PurchaseCount > 0 && p.pVO.supplierID != stopSupplierID) {
				myStoreMgr.needPlaceAnOrderProps.Add (p);
			}
		}
		if (myStoreMgr.needPlaceAnOrderProps.Count > 0) {
			CreateNewTruck ();
		}
	}

	/// <summary>
	/// 关闭商店。
	/// </summary>
	public void CloseStore ()
	{
		
	}

	/// <summary>
	/// 创建一辆新的卡车。
	/// </summary>
	private void CreateNewTruck ()
	{
		// 到晚上20点时候，不在进行订货。
		if (BaseSingle<GameManager>.GetInstance ().GamePassTime % GameConst.DAY_SECONDS < 72000) {
			List<StorePropsInfoData> pList = BaseSingle<MyStoreManager>.GetInstance ().needPlaceAnOrderProps;
			//如果补给商品数量大于0.
			if (pList.Count > 0) {
				StoreTruckEntityData da = new StoreTruckEntityData ();
				da.isDC = false;
				// The new entity starts off-screen at x = -550 on the street layer. As first
				// sibling it is drawn behind its siblings, and it begins with stocking, which
				// places the order on its first frame.
				truckEty = new StoreTruckEntity (da, this);
				truckEty.SetParent (storeUI.streetLayer);
				truckEty.transform.SetAsFirstSibling ();
				truckEty.transform.anchoredPosition = new Vector2 (-550, -25);
				truckEty.ChangeBehavior (StoreTruckBehaviorType.stocking);
				// The data stays listed as existing until RecoveryTruck removes it.
				BaseSingle<MyStoreManager>.GetInstance ().existenceTruckList.Add (da);
			}
		}
	}

	/// <summary>
	/// 回收卡车。
	/// </summary>
	public void RecoveryTruck ()
	{
		// Removal reads truckEty.data before CleanUp nulls it. Clearing truckEty then lets the
		// next order create a new truck.
		BaseSingle<MyStoreManager>.GetInstance ().existenceTruckList.Remove (truckEty.data);
		truckEty.CleanUp ();
		truckEty = null;
	}
}
