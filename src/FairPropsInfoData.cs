//参展道具：展会库存和所在的箱子 "店铺序号,箱子序号"
public class FairPropsInfoData : BaseVO
{
    public PropsVO pVO;
    public int storeCount;
    /// <summary>
    /// Starts at FAIR_PROPS_COUNT; SubProps lowers it as visitors buy.
    /// </summary>
    public string caseBoxPos;
}
