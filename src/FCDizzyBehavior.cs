/*
 * Stuns a clerk for 5 seconds. It shows a faint bubble, lays the clerk sideways for that time,
 * then sends it backstage and into wait.
 */
using UnityEngine;

public class FCDizzyBehavior : BaseFairClerkBehavior
{
	private RectTransform tipUI; 		// 星星圈圈头昏动画
	private float dizzyTime; 			// 头昏时间
	
	public FCDizzyBehavior()
	{
		type = FairClerkBehaviorType.dizzy;
	}
	public override void EnterBehavior (FairClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);
		
		// 进入默认执行头昏动作
		fun = Dizzy;
		
		// Fixed duration in seconds; Dizzy subtracts frame time until it reaches 0.
		dizzyTime = 5;
		
		// 新建头昏气泡ui 类型：头昏气泡
		tipUI = StoreEntityTipsUI.GetTipEntity("TipsFaint");
		tipUI.SetParent (clerkEty.transform);
		// Offset (-43,50) is applied in the clerk's own space before the bubble moves to tipsLayer
		// keeping its position.
		tipUI.anchoredPosition = new Vector2(-43,50);
		tipUI.SetParent( clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
		tipUI.localScale = Vector3.one;
		
		
		// 店员角色旋转90度
		clerkEty.transform.localEulerAngles = new Vector3(0,0,90);
		
	}
	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
		
		if(tipUI != null){
			Object.Destroy(tipUI.gameObject);
			tipUI = null;
		}
	}
	
	private void Dizzy(){
		dizzyTime -= Time.deltaTime;
		// Cleanup happens here so that ExitBehavior only finds a tip when the stun is cut short.
		if(dizzyTime <= 0){
			// 清理UI组件
			Object.Destroy(tipUI.gameObject);
			tipUI = null;
			
			// 角色方向恢复
			clerkEty.transform.localEulerAngles = Vector3.zero;
			
			// 回备用仓库，等到被调用
			MoveToBackstage(MoveToBackstageCallBack);
			
		}
	}
	
	private void MoveToBackstageCallBack(){
		clerkEty.ChangeBehavior( FairClerkBehaviorType.wait);
	}
}
