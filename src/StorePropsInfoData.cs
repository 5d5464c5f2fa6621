/*
 * Tracks one prop in store inventory. Assigning id also loads the matching PropsVO from
 * ConfigManager. caseBoxPos, a floor,case,box text, backs the on-shelf test and the three index
 * getters. OffShelf and CleanUp reset that state.
 */
using UnityEngine;

//库存中道具信息 - 一种道具只保存一份
public class StorePropsInfoData:BaseVO{
    public PropsVO pVO;//道具配置数据
    public int storeCount;//道具库存数量
    public int caseCount;//道具上架的数量
    public int saleCount;//道具销售数量
	public int saleProfit;//道具销售利润
	public int purchaseCount;//道具进货截至数量
    public string caseBoxPos;//道具上架的地址 空字符串表示未上架 20,5,4表示在二楼第5个展示柜里的第4个道具箱
    public bool isNew;//NEW标记
    public bool isSign; //标记只能购买一次 如果购买过肯定不允许再购买 不考虑规则更新问题
    /// <summary>
    /// This property hides BaseVO.id rather than overriding it, so only assignments through a
    /// StorePropsInfoData reference load pVO.
    /// </summary>
    public new int id
    {
        get
        {
            return base.id;
        }
        set
        {
            pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(value);
            base.id = value;
        }
    }

    //是否已上架
    public bool IsOnSell
    {
        get
        {
            if (caseBoxPos != string.Empty)
                return true;
            return false;
        }
    }
    //道具所在的楼层类型
    public int SellFloorIndex
    {
        get
        {
            // Each getter reparses caseBoxPos, so the index getters should only be read while
            // IsOnSell is true; an empty string makes parsing or indexing throw.
            string[] args = caseBoxPos.Split(',');
            return int.Parse(args[0]);
        }
    }
    //道具所在的展示柜序号
    public int SellCaseIndex
    {
        get
        {
            string[] args = caseBoxPos.Split(',');
            return int.Parse(args[1]);
        }
    }
    //道具所在箱子的序号
    public int SellBoxIndex
    {
        get
        {
            string[] args = caseBoxPos.Split(',');
            return int.Parse(args[2]);
        }
    }
	//是否处于禁止进货状态
	public bool IsStopPurchase
	{
		get{ return purchaseCount == -1; }
	}
	public int PurchaseCount
	{
		get{
			// Returns the quantity still to order, floored at 0: purchaseCount 20 with storeCount
			// 15 gives 5, and the -1 stop value gives 0 when storeCount is not negative.
			int result = purchaseCount - storeCount;
			result = Mathf.Max(0,result);
			return result;
		}
	}

    //道具下架
    public void OffShelf()
    {
        caseBoxPos = string.Empty;
        caseCount = 0;
    }
    //清理数据
   public override void CleanUp()
    {
        base.CleanUp();
        // This goes through the id setter, which looks up -1; pVO is nulled afterwards, so that
        // lookup's result is discarded.
        id = -1;
        pVO = null;
    }
}
