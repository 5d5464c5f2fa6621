/*
 * Runs one clerk's attempt to break a display box in another fair store. EnterBehavior claims the
 * first box in the waitToDestructionBoxList queue. The clerk walks there, with a layer change
 * first if needed, then starts a timed destruction with a tip bubble and a shake animator. It also
 * raises FAIR_DEFENSE_BOX so the owning store can respond. Until exit it listens for
 * FAIR_COUNTERATTACK_BOX. A counterattack on the same box switches the step to a 3-second Battle.
 * ExitBehavior releases the claim, the UI and the listener on every exit path.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCDestructionBoxBehavior : BaseFairClerkBehavior
{
	private FairStoreBoxEntityData destroyBox; 		// 破坏的目标货箱	

	private RectTransform tipUI; 		// 感叹号 花絮动画ui


	private Animator shakeAnima; 		// 摇动小货架动画状态组件



	/// <summary>
	/// Holds the duration computed by FairDestructionBoxTime; processTime counts down from it.
	/// </summary>
	private float destructionTime; 		// 开始破坏的时间
	private float processTime; 			// 当前进度计时时间


	/// <summary>
	/// The defending clerk passed in by the counterattack event; set only once a fight starts and
	/// cleared on exit.
	/// </summary>
	private FairClerkEntity defClerk;

	public FCDestructionBoxBehavior()
	{
		type = FairClerkBehaviorType.destructionBox;
	}
	public override void EnterBehavior (FairClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);

		// The queue entry is removed even when the box turns out to be unusable, so a rejected box
		// is dropped rather than retried here.
		List<FairStoreBoxEntityData> waitToDestructionBoxList = clerkEty.storeEty.data.waitToDestructionBoxList;
		if(waitToDestructionBoxList.Count > 0){
			// 获取等待破坏的货箱
			destroyBox = waitToDestructionBoxList[0];
			
			// 待破坏队列移除对应数据
			waitToDestructionBoxList.Remove(destroyBox);
			
			// A box is only taken if nobody has claimed it (isDestroy false) and it is still
			// intact; setting isDestroy marks the claim so other clerks skip it.
			if(!destroyBox.isDestroy && destroyBox.isIntact){

				// 表明被该店员破坏了
				destroyBox.isDestroy = true;
				
				// Boxes sit on layer 0 of their store, so a clerk in another store or on another
				// layer first goes backstage and the callback switches layers before walking.
				if(clerkEty.storeIndex != destroyBox.storeIndex || 
				   clerkEty.layerIndex != 0)
				{
					// 先走到这个副店铺的货架0层
					MoveToBackstage(MoveToBoxLayerCallBack);
				}else{
					// 走到货架位置,开始破坏
					fun = MoveToBox;
				}
				
				// 退出执行
				return;
			}else{
				// Cleared so ExitBehavior, triggered by the following change to wait, does not
				// reset isDestroy on a box this clerk never claimed.
				destroyBox = null;
			}
		}
		// 没有需要破坏的货架，进入等待状态
		clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
	}
	/// <summary>
	/// Undoes whatever stage was reached; each cleanup is null-guarded because exit can come before
	/// arrival, during the countdown, or after completion.
	/// </summary>
	public override void ExitBehavior ()
	{
		
		if(destroyBox != null)
		{
			if(destroyBox.isIntact){
				// 货箱如果没有破坏 关闭摇晃动画
				destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;
			}
			
			// Releasing the claim also runs after a finished destruction, because destroyBox is
			// not cleared when WaitToDone completes.
			destroyBox.isDestroy = false;
			destroyBox = null;
		}
		
		if(tipUI != null){
			Object.Destroy(tipUI.gameObject);
			tipUI = null;
		}
		
		if(shakeAnima != null){
			// DestroyImmediate removes the Animator at once, so nothing can animate the box after
			// the rotation is reset.
			Object.DestroyImmediate(shakeAnima);
			shakeAnima = null;
		}
		
		defClerk = null;

		// Removing the listener here matches the AddListener in MoveToBoxCallBack; removal also
		// runs when the listener was never added.
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_COUNTERATTACK_BOX",OnCounterattackBoxHandle);

		base.ExitBehavior ();
	}

	private void MoveToBoxLayerCallBack(){
		clerkEty.ChangeLayer(destroyBox.storeIndex,0);
		
		// 移动到货架位置的时候执行
		fun = MoveToBox; 
	}
	private void MoveToBox(){
		// The attacker stops 60 units to one side of the box position, unlike the repair and
		// shelving clerks, who stop exactly on it.
		float disPos = clerkEty.storeEty.mgr.GetStoreBoxPos(destroyBox.storeIndex,destroyBox.boxIndex) + 60;
		MoveToPos(disPos,MoveToBoxCallBack);
	}
	// 移动到货架位置回调 执行破坏行为
	private void MoveToBoxCallBack(){

		// 新建气泡ui 类型：TipsBroke2

		tipUI = StoreEntityTipsUI.GetTipEntity("TipsBroke2");
		// Parenting to the box and zeroing anchoredPosition places the tip on the box;
		// re-parenting to tipsLayer with worldPositionStays true keeps that spot while drawing on
		// the tips layer.
		tipUI.SetParent(destroyBox.itemUI.transfrom);
		tipUI.anchoredPosition = Vector3.zero;
		tipUI.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
		tipUI.localScale = Vector3.one;
		
		// 摇晃小柜子动画
		shakeAnima = destroyBox.itemUI.gameObject.AddComponent<Animator>();
		// The shake animation is added to the box's own GameObject and removed again on
		// completion, on counterattack or on exit.
		shakeAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/BoxShakeAnima"); 
		
		// The destruction time comes from the attacking clerk's data.
		destructionTime = FairFormulaUtility.FairDestructionBoxTime(clerkEty.data);
		processTime =  destructionTime;
		// 改变方法委托
		fun = WaitToDone;


		// Looks up the attacked store so the defence event carries both the store and the box; the
		// shelving clerk listens for this event too.
		FairStoreEntityData ofDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(destroyBox.storeIndex);
		// 被攻击店铺需要防御
		EventData ed = new EventData("FAIR_DEFENSE_BOX");
		ed.SetParameter("fsDA",ofDA);
		ed.SetParameter("fsbDA",destroyBox);
		ed.Send();
		ed.CleanUp();
		
		// Store index 0 receives the warning tip; ofDA is reused here for the attacker's store so
		// the message can name it.
		if(ofDA.storeIndex == 0){
			ofDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(clerkEty.storeEty.data.storeIndex);
			EventData ed2 = new EventData("ADD_STORE_TIPS");
			ed2.SetParameter("tips","<color=#FFCC00>"+ofDA.name+"</color>" + "<color=#ff0000>正在破坏我们的货架！</color>");
			ed2.Send();
			ed2.CleanUp();
		}
		
		// The listener is added only on arrival, so counterattacks before the clerk reaches the
		// box are not heard.
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_COUNTERATTACK_BOX",OnCounterattackBoxHandle);
	}

	// 破坏完成
	private void WaitToDone(){
		
		// Counts down by the frame time on each call; at 0 or below the destruction ends.
		processTime -= Time.deltaTime;
		
		if(processTime <= 0)
		{
			// 清理UI组件
			Object.Destroy(tipUI.gameObject);
			tipUI = null;
			
			// 关闭摇晃动画
			Object.DestroyImmediate(shakeAnima);
			shakeAnima = null;
			destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;


			
			// 通知主管理器 破坏完成
			EventData ed = new EventData("FAIR_DEFENSE_BOX_RESULT");
			ed.SetParameter("fsbDA",destroyBox);
			// res is reported from the defence side: Fail means the attack succeeded.
			ed.SetParameter("res",ResultType.Fail);
			ed.Send();
			ed.CleanUp();

			if(clerkEty.storeEty.data.storeIndex == 0){
				EventData ed2 = new EventData("ADD_STORE_TIPS");
				ed2.SetParameter("tips","<color=#0000ff>"  +"捣乱成功，嘿嘿嘿！</color>" 	);
				ed2.Send();
				ed2.CleanUp();
			}

			// The attacker leaves through backstage; its callback switches to wait, and that exit
			// then releases the box.
			MoveToBackstage(MoveToBackstageCallBack);
		}
	}

	// 反击
	private void OnCounterattackBoxHandle(EventData e){
		
		FairStoreBoxEntityData fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
		
		// Counterattack events for other boxes are ignored by reference comparison.
		if(fsbDA == destroyBox){
			defClerk = e.GetParameter<FairClerkEntity>("defClerk");
			// 改变方法委托
			fun = Battle;
			
			// 清理UI组件
			Object.Destroy(tipUI.gameObject);
			tipUI = null;
			
			// 关闭摇晃动画
			Object.DestroyImmediate(shakeAnima);
			shakeAnima = null;
			destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;
			
			
			// 通知防御方 开始战斗
			// ==============================
			
			// 开始战斗  持续 3s
			processTime = 3;
			
			// 新建气泡ui 类型：防守气泡
			
			tipUI = StoreEntityTipsUI.GetTipEntity("TipsFight2");
			// The fight bubble is placed in the clerk's parent space 30 left and 50 up, e.g. a
			// clerk at (200,0) gives (170,50), then moved to tipsLayer keeping that position.
			Vector2 fightPos =	clerkEty.transform.anchoredPosition;
			tipUI.SetParent( clerkEty.transform.parent);
			fightPos.x -= 30;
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

			EventData ed = new EventData("FAIR_DEFENSE_BOX_RESULT");
			// The box is placed on the event before either branch runs, and each branch then
			// changes behaviours.
			ed.SetParameter("fsbDA",destroyBox);


			// FairBattle returns one of the two ClerkData objects; the winner is found by
			// reference equality with the attacker's data.
			ClerkData winner = FairFormulaUtility.FairBattle(clerkEty.data,defClerk.data);
			if(winner == clerkEty.data){
				// 攻击方赢了、、、
				tipUI.Find("win_right").gameObject.SetActive(true);

				Object.Destroy(tipUI.gameObject,0.2f);
				tipUI = null;
				// 防守方汇报攻击方赢了

				// 防守方昏迷

				// 攻击方退出场景执行结果：破坏成功
				defClerk.ChangeBehavior(FairClerkBehaviorType.dizzy);
				MoveToBackstage(MoveToBackstageCallBack);

				// Attacker wins: defender is dizzied and the defence result is Fail, the same as
				// an unopposed destruction.
				ed.SetParameter("res",ResultType.Fail);

				if(clerkEty.storeEty.data.storeIndex == 0){
					EventData ed2 = new EventData("ADD_STORE_TIPS");
					ed2.SetParameter("tips","<color=#0000ff>"  +"捣乱成功，嘿嘿嘿！</color>" 	);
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

				defClerk.ChangeBehavior(FairClerkBehaviorType.wait);

				// 攻击方昏迷
				clerkEty.ChangeBehavior(FairClerkBehaviorType.dizzy);

				// Attacker loses: defence result is Success, the defender resumes waiting, and the
				// attacker turns dizzy.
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
