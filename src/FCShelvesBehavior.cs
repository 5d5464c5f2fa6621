/*
 * Puts a stocked item onto a shelf box. EnterBehavior subscribes to FAIR_DEFENSE_BOX and takes the
 * first entry from emptyCasePropsList. It resolves the entry's caseBoxPos to a box, and without a
 * box it goes straight to wait. At the box a slider fills over FairClerkShelvesTime while an
 * open-box animator runs, then the box is opened if it still holds an item. ExitBehavior puts the
 * entry back on the queue only if it still matches its box and that box is neither empty nor under
 * attack. If the box is attacked meanwhile, the entry is dropped and the clerk returns to wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCShelvesBehavior : BaseFairClerkBehavior
{
	private FairPropsInfoData occupyCaseProps; 		// 占用进度道具
	private FairStoreBoxEntityData fsbDA; 			// 占用进度的货箱数据

	private SliderUI sldUI; 			// 上架进度条插件ui


	private float shelvesTime; 			// 开始上架的时间
	private float processTime; 			// 当前进度计时时间

	
	// 打开箱子表现
	private Animator openAnima; 		// 打开箱子动画状态组件

	public FCShelvesBehavior()
	{
		type = FairClerkBehaviorType.shelves;
	}
	public override void EnterBehavior (FairClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);
		

		// 监听破坏货箱事件
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_BOX",OnStartDefenseBoxHandle);
	
		
		List<FairPropsInfoData> emptyCasePropsList = clerkEty.storeEty.data.emptyCasePropsList;

		if(emptyCasePropsList.Count > 0){
			// 获取等待上架的道具
			occupyCaseProps = emptyCasePropsList[0];
			
			// 待上架队列移除对应数据
			emptyCasePropsList.Remove(occupyCaseProps);

			// 判断道具是否还有箱子

			fsbDA = BaseSingle<FairManager>.GetInstance().GetFairCaseBoxData(occupyCaseProps.caseBoxPos);
			// When no box matches caseBoxPos, fsbDA stays null and ExitBehavior will not re-queue
			// the entry.
			if(fsbDA != null){
				
				// Boxes are on layer 0 of their store, so a clerk elsewhere goes backstage and
				// switches layers first.
				if(clerkEty.storeIndex != fsbDA.storeIndex || 
				   clerkEty.layerIndex != 0)
				{
					// 先走到这个副店铺的货架0层
					MoveToBackstage(MoveToCasePropsLayerCallBack);
				}else{
					// 走到货架位置,开始上架
					fun = MoveToProps;
				}
			}else{
				// 道具没有箱子，进入等待状态
				clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
			}
		}else{
			// 没有需要上架的道具，进入等待状态
			clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
		}
	}
	public override void ExitBehavior ()
	{
		if(occupyCaseProps != null && fsbDA != null)
		{
			// The entry is re-queued only while caseBoxPos still equals "storeIndex,boxIndex" of
			// the held box, e.g. box 3 of store 2 gives "2,3", and the box still holds an item and
			// is not being destroyed.
			if(occupyCaseProps.caseBoxPos == (fsbDA.storeIndex+","+fsbDA.boxIndex) 
			   && fsbDA.IsInBox && !fsbDA.isDestroy){
				// 未完成且当前位置仍符合数据  重新加入队列
				clerkEty.storeEty.data.emptyCasePropsList.Add(occupyCaseProps);
			}
		}

		occupyCaseProps = null;
		fsbDA = null;

		if(sldUI != null){
			sldUI.CleanUp();
			sldUI = null;
		}
		
		if(openAnima != null){

			// The img_box child is reset to zero rotation and position before the animator goes,
			// so the box is not left in a mid-animation pose.
			RectTransform boxUI = UIUtility.GetComponentByChild<RectTransform>(openAnima.transform,"img_box");
			boxUI.localEulerAngles = Vector3.zero;
			boxUI.anchoredPosition = Vector2.zero;

			Object.DestroyImmediate(openAnima);
			openAnima = null;
		}

		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_BOX",OnStartDefenseBoxHandle);
		base.ExitBehavior ();
	}

	// 开始破坏道具箱  如果破坏的目标箱子是自己操作的则修改数据
	private void OnStartDefenseBoxHandle(EventData e){
		FairStoreBoxEntityData _fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
		// Nulling occupyCaseProps before the change to wait makes ExitBehavior skip the re-queue,
		// so an attacked box's entry is dropped.
		if(fsbDA == _fsbDA){
			// 清除数据
			occupyCaseProps = null;
			
			// 回到等待状态 重新接取任务
			clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);

		}
	}

	private void MoveToCasePropsLayerCallBack(){
		clerkEty.ChangeLayer(fsbDA.storeIndex,0);
		
		// 移动到货架位置的时候执行
		fun = MoveToProps; 
	}
	private void MoveToProps(){
		float disPos = clerkEty.storeEty.mgr.GetStoreBoxPos(fsbDA.storeIndex,fsbDA.boxIndex);
		MoveToPos(disPos,MoveToCasePropsCallBack);
	}
	// 移动到货架位置回调 执行上架行为
	private void MoveToCasePropsCallBack(){
		
		// 新建进度 ui 的位置坐标 
		sldUI = SliderUI.GetNewEntity();
		sldUI.SetParent(clerkEty.transform);
		// The slider sits 100 units above the clerk, then moves to tipsLayer keeping its position.
		sldUI.transfrom.anchoredPosition = new Vector2(0,100);
		sldUI.transfrom.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);


		// 进度开始
		sldUI.SetProgress(0);
		
		// 计算时间
		shelvesTime = FairFormulaUtility.FairClerkShelvesTime(clerkEty.data);

		processTime =  shelvesTime;


		// 改变方法委托
		fun = WaitToDone;


		
		// 挂载打开就取道具 状态控制组件
		openAnima = fsbDA.itemUI.box.AddComponent<Animator>();
		// The animator is added to the box object and removed only in ExitBehavior.
		openAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/OpenBox");
	}
	
	// 上架完成
	private void WaitToDone(){

		processTime -= Time.deltaTime;

		// 更新进度UI条
		sldUI.SetProgress((shelvesTime - processTime)/shelvesTime);

		if(processTime <= 0)
		{
			sldUI.CleanUp();
			sldUI = null;

			// 开始上架

			FairStoreBoxEntityData fsbDA = BaseSingle<FairManager>.GetInstance().GetFairCaseBoxData(occupyCaseProps.caseBoxPos);
			if(fsbDA != null && fsbDA.IsInBox){
				// 关全开图片 开箱子
				fsbDA.itemUI.OpenBox();
			}

			// 直接回等待状态
			// 会通过父类的上架完成检测  判断是否改加回待上架
			// 因为可能一半被抢走了
			clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
			
		}
	}
}
