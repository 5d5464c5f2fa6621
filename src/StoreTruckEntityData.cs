 /*
  * Holds a delivery truck's arriving props; CleanUp clears and drops the list, so props must be
  * set before it runs.
  */
 using UnityEngine;
 using System.Collections.Generic;


//进货的货车实体
public class StoreTruckEntityData:BaseVO{
	public List<PropsData> props;//到货道具列表
	public bool isDC;//是否属于进货中心进货 

	//清理缓存
	public override void CleanUp()
	{
		base.CleanUp();
		props.Clear();
		props = null;
	}
}
