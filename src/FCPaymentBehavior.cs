/*
 * Puts a clerk on the counter of its own store to take payments. It records the clerk as
 * CounterClerk and walks to layer 1 of its own store, then to the counter position. On arrival it
 * either frees the clerk or raises HAS_WORK_COUNTER, depending on whether any visitors are waiting
 * to pay.
 */
using UnityEngine;

public class FCPaymentBehavior : BaseFairClerkBehavior
{
	public FCPaymentBehavior()
	{
		type = FairClerkBehaviorType.payment;
	}
	public override void EnterBehavior (FairClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);
		
		// The counter clerk is recorded at entry, before the clerk reaches the counter.
		clerkEty.storeEty.data.CounterClerk = clerkEty.data;
		// 进入副店铺界面时判断是否需要切换层级
		if(clerkEty.storeIndex != clerkEty.storeEty.data.storeIndex || 
		   clerkEty.layerIndex != 1)
		{
			// The counter is on layer 1 of the clerk's own store; any other store or layer means
			// walking backstage and switching layers first.
			MoveToBackstage(MoveToCounterLayerCallBack);
		}else{
			MoveToCounter();
		}

		// Registered at entry, so a NO_VISITOR_PAYMENT event can free the clerk even while it is
		// still walking.
		BaseSingle<EventManager>.GetInstance().AddListener("NO_VISITOR_PAYMENT",NoVisitorPaymentHandle);

	}
	public override void ExitBehavior ()
	{

		// Releases the counter on every exit, matching the CounterClerk assignment at entry.
		clerkEty.storeEty.executeMgr.ReleaseCounter();

		BaseSingle<EventManager>.GetInstance().RemoveListener("NO_VISITOR_PAYMENT",NoVisitorPaymentHandle);

		base.ExitBehavior ();
	}

	// 没有回头客结算了
	private void NoVisitorPaymentHandle(EventData e){
		if(clerkEty.storeEty.data.waitToPaymentVisitorList.Count <= 0){
			// 该店员没有工作了 转为空闲
			clerkEty.storeEty.executeMgr.ClerkFree(clerkEty);
		}
	}

	private void MoveToCounterLayerCallBack(){
		clerkEty.ChangeLayer(clerkEty.storeEty.data.storeIndex,1);

		// 移动到柜台位置执行
		fun = MoveToCounter; 
	}
	private void MoveToCounter(){
		// The counter's x position is looked up by the store's index.
		float disPos = clerkEty.storeEty.mgr.storeUI.counterPosXDic[clerkEty.storeEty.data.storeIndex];
		MoveToPos(disPos,MoveToCounterCallBack);

	}
	private void MoveToCounterCallBack(){
		// 进入柜台操作模式了
		clerkEty.storeEty.data.hasWorkCounter = true;


		if(clerkEty.storeEty.data.waitToPaymentVisitorList.Count <= 0){
			// 该店员没有工作了 转为空闲
			clerkEty.storeEty.executeMgr.ClerkFree(clerkEty);
		}else
		{
			// 通知店员管理器开始柜台工作了
			EventData ed = new EventData("HAS_WORK_COUNTER");
			ed.SetParameter("fsDA",clerkEty.storeEty.data);
			ed.Send();
			ed.CleanUp();
		}

		// Clearing fun stops further steps; from here the clerk only reacts to events and exit.
		fun = null;
	}
	
}
