/*
 * Per-store state shared by the fair's managers and behaviours: the task lists they fill and
 * drain, the counter flags, and a props list built once in the constructor. Every props starts
 * with FAIR_PROPS_COUNT stock in box "storeIndex,i" and is listed in emptyCasePropsList, so the
 * first free clerks go to shelving.
 */
using System.Collections.Generic;

/// <summary>
/// One store at the fair: its clerks, its props (each in its own box, listed to be shelved at the
/// start), its heat (the sum of the props' heat) and its sales.
/// </summary>
public class FairStoreEntityData : BaseVO
{
    public int storeIndex;
    public string name;
    public FairStoreLaneUI assets;
    public ClerkData CounterClerk { get; set; }//守结帐台的店员
    public bool hasWorkCounter;//店员已在结帐台
    public bool isRobGuest;//已有对手的店员来门前抢客
    public int storeHeat;
    public int sellRank;
    public int sellCount;
    public List<ClerkData> clerkList;
    public List<int> readyVisitorList = new List<int>();//等待进场的顾客群体
    public List<FVPaymentBehavior> waitToPaymentVisitorList = new List<FVPaymentBehavior>();
    public List<FairPropsInfoData> emptyCasePropsList = new List<FairPropsInfoData>();//等待开箱上架的道具
    public List<FairStoreBoxEntityData> waitToFixBoxList = new List<FairStoreBoxEntityData>();//被破坏等待修的货箱
    public List<FairStoreBoxEntityData> waitToDestructionBoxList = new List<FairStoreBoxEntityData>();//要去破坏的对手货箱
    public List<FairStoreEntityData> waitToRobGuestList = new List<FairStoreEntityData>();//要去门前抢客的对手店
    private List<FairPropsInfoData> propsList = new List<FairPropsInfoData>();

    public FairStoreEntityData(int _storeIndex, string _name, List<ClerkData> _clerkList, List<int> propsIds)
    {
        storeIndex = _storeIndex;
        name = _name;
        clerkList = _clerkList;
        for (int i = 0; i < propsIds.Count; i++)
        {
            FairPropsInfoData fpiDA = new FairPropsInfoData();
            fpiDA.pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(propsIds[i]);
            fpiDA.storeCount = GameConst.FAIR_PROPS_COUNT;
            // This is the same "store,box" key that FairManager.AddStore gives the matching box,
            // because both count i over the same ids.
            fpiDA.caseBoxPos = storeIndex + "," + i;
            propsList.Add(fpiDA);
            emptyCasePropsList.Add(fpiDA);
            // Three props with heat 4, 5 and 3 give a store heat of 12.
            storeHeat += fpiDA.pVO.heat;
        }
    }

    public FairPropsInfoData GetFairPropsInfoData(int propsId)
    {
        // Returns null when no props has that id; with duplicate ids the first match wins.
        return propsList.Find(p => p.pVO.id == propsId);
    }
}
