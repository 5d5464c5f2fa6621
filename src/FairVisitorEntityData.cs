/*
 * Data for one fair visitor; setting id also loads that visitor's config into vVO.
 */
using System.Collections.Generic;

//展会游客数据
public class FairVisitorEntityData : BaseVO
{
    /// <summary>
    /// This hides BaseVO.id, so assigning id through a BaseVO reference skips this setter and
    /// leaves vVO unchanged.
    /// </summary>
    public new int id
    {
        get { return base.id; }
        set
        {
            vVO = BaseSingle<ConfigManager>.GetInstance().GetVisitorVO(value);
            base.id = value;
        }
    }
    public VisitorVO vVO;//访客配置数据
    public int storeIndex;//要去的店铺
    public Dictionary<FairStoreBoxEntityData, int> targetDic;//目标箱子 - 道具ID
    public Dictionary<int, int> shoppingDic;//购物篮道具ID与购买数量
}
