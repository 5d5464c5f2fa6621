/*
 * Repairs a broken box in a fair store. EnterBehavior takes the first entry from waitToFixBoxList
 * and marks it isFix. The clerk walks to layer 0 of that store and at the box waits a time from
 * FairFixBoxTime. It then swaps the box image and raises FAIR_FIX_BOX_RESULT. ExitBehavior clears
 * isFix and re-queues the box if it is still not intact.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCFixBoxBehavior : BaseFairClerkBehavior
{
	private FairStoreBoxEntityData occupyCase; 		// 维修的目标货箱	
	
	private RectTransform tipUI; 		// 维修ui

	private float fixTime; 				// 货箱维修 所需时间
	private float processTime; 			// 当前进度计时时间
	
	public FCFixBoxBehavior()
	{
		type = FairClerkBehaviorType.fixBox;
	}
	public override void EnterBehavior (FairClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);

		List<FairStoreBoxEntityData> waitToFixBoxList = clerkEty.storeEty.data.waitToFixBoxList;
		// Unlike destruction, the taken box is not checked against existing flags before isFix is
		// set.
		if(waitToFixBoxList.Count > 0){
			// 获取等待修复的货箱
			occupyCase = waitToFixBoxList[0];
			
			// 待修复队列移除对应数据
			waitToFixBoxList.Remove(occupyCase);

			// 修复占位
			occupyCase.isFix = true;

			// Boxes are on layer 0, so any other store or layer means going backstage and
			// switching layers in the callback first.
			if(clerkEty.storeIndex != occupyCase.storeIndex || 
			   clerkEty.layerIndex != 0)
			{
				// 先走到这个副店铺的货架0层
				MoveToBackstage(MoveToBoxLayerCallBack);
			}else{
				// 走到货架位置,开始修复
				fun = MoveToBox;
			}
		}else{
			// 没有需要需修复的货架，进入等待状态
			clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
		}
	}
	public override void ExitBehavior ()
	{
		// Runs after completion as well, because occupyCase is not cleared when WaitToDone
		// finishes.
		if(occupyCase != null)
		{
			// 清除修复占位
			occupyCase.isFix = false;

			// 维修未完成 加入待修
			if(!occupyCase.isIntact){
				// The box goes back on the queue when isIntact is still false at exit, e.g. when
				// the behaviour is left before the timer ran out, so another clerk can pick it up.
				clerkEty.storeEty.data.waitToFixBoxList.Add(occupyCase);
			}
			
			occupyCase = null;
		}
		if(tipUI != null){
			Object.Destroy(tipUI.gameObject);
			tipUI = null;
		}
		
		base.ExitBehavior ();
	}

	private void MoveToBoxLayerCallBack(){
		clerkEty.ChangeLayer(occupyCase.storeIndex,0);
		
		// 移动到货架位置的时候执行
		fun = MoveToBox; 
	}
	private void MoveToBox(){
		// The clerk stops exactly at the box position, with no offset.
		float disPos = clerkEty.storeEty.mgr.GetStoreBoxPos(occupyCase.storeIndex,occupyCase.boxIndex);
		MoveToPos(disPos,MoveToBoxCallBack);
	}
	// 移动到货架位置回调 执行修复行为
	private void MoveToBoxCallBack(){
		
		// 新建气泡ui 扳手 UI组件
		tipUI = StoreEntityTipsUI.GetTipEntity("TipsFix");
		tipUI.SetParent(clerkEty.transform);
		// The wrench bubble sits at (-60,60) from the clerk before being moved to tipsLayer at the
		// same spot.
		tipUI.anchoredPosition = new Vector2(-60,60);
		tipUI.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
		tipUI.localScale = Vector3.one;

		// 计算修复货箱 时间
		fixTime = FairFormulaUtility.FairFixBoxTime(clerkEty.data);
		// 开始计时
		processTime =  fixTime;
		// 改变方法委托
		fun = WaitToDone;

	}
	
	// 修复完成
	private void WaitToDone(){
		
		// Counts down by the frame time until fixTime has elapsed.
		processTime -= Time.deltaTime;
		
		if(processTime <= 0)
		{
			// 清理UI组件
			Object.Destroy(tipUI.gameObject);
			tipUI = null;

			// 表现 更换可以使用的货箱图片
			occupyCase.itemUI.FixBox();

			// 抛出修复完毕事件 更新维修数据
			EventData ed = new EventData("FAIR_FIX_BOX_RESULT");
			ed.SetParameter("fsbDA",occupyCase);
			ed.Send();
			ed.CleanUp();

			// 回到待命状态
			clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
		}
	}
}
