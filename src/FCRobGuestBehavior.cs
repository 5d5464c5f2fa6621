/*
 * Sends a clerk to stand in front of another fair store and take its customers. EnterBehavior
 * claims the first store in waitToRobGuestList via isRobGuest. The clerk walks to layer 2 of that
 * store and shouts for a time from FairRobGuest, raising FAIR_DEFENSE_ROBGUEST. If the timer runs
 * out, heat moves from the target store to the attacker's. A FAIR_COUNTERATTACK_ROBGUEST for the
 * same store instead starts a 3-second battle whose winner decides the heat change and who gets
 * dizzy. ExitBehavior releases the claim, the tip and the listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCRobGuestBehavior : BaseFairClerkBehavior
{
	private FairStoreEntityData robGuestStore; 		// 抢客的目标副店铺

	private RectTransform tipUI; 		// 感叹号 花絮动画ui

	private float robGuestTime; 		// 开始抢客的时间
	private float processTime; 			// 当前进度计时时间
	
	
	/// <summary>
	/// The defending clerk supplied by the counterattack event, used by Battle and cleared on exit.
	/// </summary>
	private FairClerkEntity defClerk;
	
	public FCRobGuestBehavior()
	{
		type = FairClerkBehaviorType.robGuest;
	}
	public override void EnterBehavior (FairClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);
		
		// The entry is removed from the queue even if the store is already claimed, so that entry
		// is dropped.
		List<FairStoreEntityData> waitToRobGuestList = clerkEty.storeEty.data.waitToRobGuestList;
		if(waitToRobGuestList.Count>0){
			// 获取等待抢客的副店铺
			robGuestStore = waitToRobGuestList[0];
			
			// 待抢客队列移除对应数据
			waitToRobGuestList.Remove(robGuestStore);
			
			// isRobGuest marks the store as targeted so only one clerk robs it at a time.
			if(!robGuestStore.isRobGuest){
				
				// 表明被该店员看上了
				robGuestStore.isRobGuest = true;
				
				// The store front is layer 2, so any other store or layer means going backstage
				// and switching layers first.
				if(clerkEty.storeIndex != robGuestStore.storeIndex || 
				   clerkEty.layerIndex != 2)
				{
					// 先走到这个副店铺的前台
					MoveToBackstage(MoveToStoreLayerCallBack);
				}else{
					// 执行移动到抢客位置行为
					fun = MoveToStore;
				}
				
				// 退出执行
				return;
			}else{
				// Cleared so the following change to wait does not release a claim held by another
				// clerk.
				robGuestStore = null;
			}
		}
		// 没有需要抢客的店铺，进入等待状态
		clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
	}
	public override void ExitBehavior ()
	{
		
		// Also runs after a finished or won robbery, because robGuestStore is not cleared then.
		if(robGuestStore != null)
		{
			// 抢客行为 结束
			robGuestStore.isRobGuest = false;
			
			robGuestStore = null;
		}
		
		if(tipUI != null){
			Object.Destroy(tipUI.gameObject);
			tipUI = null;
		}
		
		defClerk = null;
		
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_COUNTERATTACK_ROBGUEST",OnCounterattackStoreHandle);
		
		base.ExitBehavior ();
	}
	
	private void MoveToStoreLayerCallBack(){
		clerkEty.ChangeLayer(robGuestStore.storeIndex,2);
		// 移动到店铺前台的时候执行
		fun = MoveToStore; 
	}
	private void MoveToStore(){
		float disPos = 0;
		// The front-door spot is x 0 on the store front layer.
		MoveToPos(disPos,MoveToStoreCallBack);
	}
	// 移动到店铺前台回调 执行行为
	private void MoveToStoreCallBack(){
		// 新建气泡ui 类型：TipsShout
		tipUI = StoreEntityTipsUI.GetTipEntity("TipsShout");
		tipUI.SetParent(clerkEty.transform);
		// The shout bubble sits 100 units above the clerk before being moved to tipsLayer at the
		// same spot.
		tipUI.anchoredPosition = new Vector2(0,100);
		tipUI.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
		tipUI.localScale = Vector3.one;
		
		// The robbery duration comes from the attacking clerk's data.
		robGuestTime = FairFormulaUtility.FairRobGuest(clerkEty.data);
		processTime =  robGuestTime;
		// 改变方法委托
		fun = WaitToDone;


		// 被攻击店铺需要防御
		EventData ed = new EventData("FAIR_DEFENSE_ROBGUEST");
		ed.SetParameter("fsDA",robGuestStore);
		ed.Send();
		ed.CleanUp();

		// Only store index 0 gets the warning tip, and the message names the attacker's store.
		if(robGuestStore.storeIndex == 0){
			FairStoreEntityData ofDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(clerkEty.storeEty.data.storeIndex);
			EventData ed2 = new EventData("ADD_STORE_TIPS");
			ed2.SetParameter("tips","<color=#FFCC00>"+ofDA.name+"</color>" + "<color=#ff0000>正在我们门口抢客人！</color>");
			ed2.Send();
			ed2.CleanUp();
		}

		// Added only on arrival; a counterattack sent before then is not heard.
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_COUNTERATTACK_ROBGUEST",OnCounterattackStoreHandle);
	}
	
	// 抢客完成
	private void WaitToDone(){
		
		// Counts down by the frame time until robGuestTime has passed.
		processTime -= Time.deltaTime;
		
		if(processTime <= 0)
		{
			// 清理UI组件
			Object.Destroy(tipUI.gameObject);
			tipUI = null;


			// A DOWN popup appears over the target's shop and an UP popup over the attacker's
			// shop; both are destroyed after 3 seconds.
			RectTransform ui = StoreEntityTipsUI.GetTipEntity("TipsFairPopDOWN");
			ui.SetParent(robGuestStore.assets.transfrom.Find("shop"));
			ui.anchoredPosition = Vector3.zero;
			ui.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
			ui.localScale = Vector3.one;
			Object.Destroy(ui.gameObject,3);	// 等三秒

			ui = StoreEntityTipsUI.GetTipEntity("TipsFairPopUP");
			ui.SetParent(clerkEty.storeEty.data.assets.transfrom.Find("shop"));
			ui.anchoredPosition = Vector3.zero;
			ui.SetParent(  clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
			ui.localScale = Vector3.one;
			Object.Destroy(ui.gameObject,3);// 等三秒





			// 通知主管理器 抢客完成
			EventData ed = new EventData("FAIR_DEFENSE_ROBGUEST_RESULT");
			ed.SetParameter("fsDA",robGuestStore);
			// res reports the defence outcome, so Fail means the robbery succeeded.
			ed.SetParameter("res",ResultType.Fail);
			ed.Send();
			ed.CleanUp();
			
			if(clerkEty.storeEty.data.storeIndex == 0){
				EventData ed2 = new EventData("ADD_STORE_TIPS");
				ed2.SetParameter("tips","<color=#0000ff>"  +"抢客成功，嘿嘿嘿！</color>" 	);
				ed2.Send();
				ed2.CleanUp();
			}
			
			// 更新 热度数据
			int reduceHeat = FairFormulaUtility.FairRobGuestHeat(clerkEty.data);
			// Heat moves from target to attacker: with reduceHeat 5, an attacker at 20 and a
			// target at 30 both end at 25.
			clerkEty.storeEty.data.storeHeat += reduceHeat;
			robGuestStore.storeHeat -= reduceHeat;
			
			MoveToBackstage(MoveToBackstageCallBack);
		}
	}
	
	// 反击
	private void OnCounterattackStoreHandle(EventData e){
		
		FairStoreEntityData fsDA = e.GetParameter<FairStoreEntityData>("fsDA");
		
		// Counterattacks for other stores are ignored by reference comparison.
		if(fsDA == robGuestStore){
			defClerk = e.GetParameter<FairClerkEntity>("defClerk");
			// 改变方法委托
			fun = Battle;
			
			// 清理UI组件
			Object.Destroy(tipUI.gameObject);
			tipUI = null;

			// 通知防御方 开始战斗
			// ==============================
			
			// 开始战斗  持续 3s
			processTime = 3;
			
			// 新建气泡ui 类型：防守气泡
			
			tipUI = StoreEntityTipsUI.GetTipEntity("TipsFight2");
			// The fight bubble goes 30 right and 50 up from the clerk, e.g. (200,0) gives
			// (230,50), which is the opposite side from the box fight.
			Vector2 fightPos =	clerkEty.transform.anchoredPosition;
			tipUI.SetParent( clerkEty.transform.parent);
			fightPos.x += 30;
			fightPos.y += 50;
			tipUI.anchoredPosition = fightPos;
			tipUI.localScale = Vector3.one;
			tipUI.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
		}
	}
	
	// 战斗处理
	private void Battle(){
		// 开始战斗
		processTime -= Time.deltaTime;
		if(processTime <= 0)
		{		
			tipUI.Find("obj").gameObject.SetActive(false);
			
			EventData ed = new EventData("FAIR_DEFENSE_ROBGUEST_RESULT");
			// The target store is set on the event before the branches, which change behaviours.
			ed.SetParameter("fsDA",robGuestStore);
			
			
			// The winner is identified by reference equality with the attacker's ClerkData.
			ClerkData winner = FairFormulaUtility.FairBattle(clerkEty.data,defClerk.data);
			if(winner == clerkEty.data){
				// 攻击方赢了、、、
				tipUI.Find("win_right").gameObject.SetActive(true);
				
				Object.Destroy(tipUI.gameObject,0.2f);
				tipUI = null;

				RectTransform ui = StoreEntityTipsUI.GetTipEntity("TipsFairPopUP");
				ui.SetParent(clerkEty.storeEty.data.assets.transfrom.Find("shop"));
				ui.anchoredPosition = Vector3.zero;
				ui.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
				Object.Destroy(ui.gameObject,3);	// 等三秒
				
				ui = StoreEntityTipsUI.GetTipEntity("TipsFairPopDOWN");
				ui.SetParent(robGuestStore.assets.transfrom.Find("shop"));
				ui.anchoredPosition = Vector3.zero;
				ui.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
				Object.Destroy(ui.gameObject,3);// 等三秒


				// 更新 热度数据
				int reduceHeat = FairFormulaUtility.FairRobGuestHeat(clerkEty.data);
				// Winning the fight applies the same heat transfer as an unopposed robbery.
				clerkEty.storeEty.data.storeHeat += reduceHeat;
				robGuestStore.storeHeat -= reduceHeat;
				// 防守方汇报攻击方赢了

				// 防守方昏迷

				// 攻击方退出场景执行结果：抢客成功
				
				defClerk.ChangeBehavior(FairClerkBehaviorType.dizzy);
				MoveToBackstage(MoveToBackstageCallBack);
				
				// Attacker won, so the defence result is Fail and the defender turns dizzy.
				ed.SetParameter("res",ResultType.Fail);
				if(clerkEty.storeEty.data.storeIndex == 0){
					EventData ed2 = new EventData("ADD_STORE_TIPS");
					ed2.SetParameter("tips","<color=#0000ff>"  +"抢客成功，嘿嘿嘿！</color>" 	);
					ed2.Send();
					ed2.CleanUp();
				}
			}
			else 
			{
				tipUI.Find("win_left").gameObject.SetActive(true);
				Object.Destroy(tipUI.gameObject,0.2f);
				tipUI = null;
				// 攻击方输了...
				
				
				// 攻击方昏迷
				defClerk.ChangeBehavior(FairClerkBehaviorType.wait);
				
				clerkEty.ChangeBehavior(FairClerkBehaviorType.dizzy);
				
				// Attacker lost: defence Success, the defender returns to wait, and the attacker
				// is dizzied.
				ed.SetParameter("res",ResultType.Success);
			}
			ed.Send();
			ed.CleanUp();
		}
	}
	
	private void MoveToBackstageCallBack(){
		clerkEty.ChangeBehavior( FairClerkBehaviorType.wait);
	}

}
