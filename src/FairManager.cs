/*
 * Holds the state of one fair until the next OpenFair: the store list, indexed by storeIndex, and
 * every box keyed by the string "store,box". OpenFair resets both and builds our store from the
 * player's clerks and stocked props. It then builds each rival from config and opens the fair UI,
 * which reads this state to build lanes, clerks and visitors. During the fair the other classes
 * look up stores and boxes here, and the visitor helpers choose stores by their heat.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fair: our store (index 0, with our first two clerks and the first three props we have in
/// stock) and the rival stores of the FairStore table, each with its clerks and props, one box per
/// props. OpenFair prepares them and shows FairStoreUI, which runs the fair until closing.
/// </summary>
public class FairManager
{
    public List<FairStoreEntityData> storeList = new List<FairStoreEntityData>();
    public int rewardCoin;
    public int rewardFame;
    public int rewardMoney;
    public int addTurnoverExp;
    private Dictionary<string, FairStoreBoxEntityData> caseBoxDic = new Dictionary<string, FairStoreBoxEntityData>();

    //开展
    public void OpenFair()
    {
        storeList.Clear();
        caseBoxDic.Clear();
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        // The order of the dictionary's values decides which clerks come first; with no clerks our
        // store gets none.
        List<ClerkData> clerks = new List<ClerkData>(gameMgr.GetClerkDic().Values);
        List<int> props = new List<int>();
        foreach (StorePropsInfoData spiDA in gameMgr.GetStorePropsInfoDic().Values)
        {
            // Takes the first three props with stock, in dictionary order; with none in stock our
            // store has no boxes.
            if (spiDA.storeCount > 0 && props.Count < 3)
                props.Add(spiDA.id);
        }
        AddStore("我们的店铺", clerks.GetRange(0, Mathf.Min(2, clerks.Count)), props);

        ConfigManager config = BaseSingle<ConfigManager>.GetInstance();
        List<FairClerkVO> fairClerks = config.GetVOList<FairClerkVO>();
        foreach (FairStoreVO vo in config.GetVOList<FairStoreVO>())
        {
            List<ClerkData> list = new List<ClerkData>();
            foreach (int id in vo.clerkList)
                list.Add(GetFairClerk(fairClerks.Find(c => c.id == id)));
            AddStore(vo.name, list, vo.propsList);
        }
        BaseSingle<UIManager>.GetInstance().ShowUI("FairStoreUI");
    }

    private void AddStore(string name, List<ClerkData> clerks, List<int> props)
    {
        // Using storeList.Count before adding keeps storeIndex equal to the store's position in
        // the list, which GetFairStoreData relies on.
        FairStoreEntityData fsDA = new FairStoreEntityData(storeList.Count, name, clerks, props);
        for (int i = 0; i < props.Count; i++)
        {
            FairStoreBoxEntityData fsbDA = new FairStoreBoxEntityData();
            fsbDA.storeIndex = fsDA.storeIndex;
            fsbDA.boxIndex = i;
            fsbDA.propsID = props[i];
            // Dictionary.Add throws on a duplicate key; a store's keys stay unique because i
            // counts up.
            caseBoxDic.Add(fsDA.storeIndex + "," + i, fsbDA);
        }
        storeList.Add(fsDA);
    }

    //对手的参展店员，能力依次为速度、收银、口才、整理、搬运、补货
    private ClerkData GetFairClerk(FairClerkVO vo)
    {
        ClerkData cDA = new ClerkData();
        cDA.id = vo.id;
        cDA.name = vo.name;
        cDA.headAssets = cDA.bodyAssets = vo.image;
        cDA.speed = vo.ability[0];
        cDA.cashier = vo.ability[1];
        cDA.eloq = vo.ability[2];
        cDA.arrange = vo.ability[3];
        cDA.carry = vo.ability[4];
        cDA.restock = vo.ability[5];
        return cDA;
    }

    public FairStoreEntityData GetFairStoreData(int storeIndex)
    {
        // This is a direct list index, so an index outside the list throws.
        return storeList[storeIndex];
    }

    //"店铺序号,箱子序号"，没有时为null
    public FairStoreBoxEntityData GetFairCaseBoxData(string caseBoxPos)
    {
        FairStoreBoxEntityData fsbDA;
        // TryGetValue leaves the value null when the key is missing, e.g. "0,2" when our store has
        // only two props.
        caseBoxDic.TryGetValue(caseBoxPos, out fsbDA);
        return fsbDA;
    }

    //巴士乘客 "店铺序号,顾客群体"：每家店每FAIR_HEAT_PER_VISITOR点热度一位，群体随机
    public List<string> GetFairBusVisitorList()
    {
        List<string> list = new List<string>();
        foreach (FairStoreEntityData fsDA in storeList)
        {
            // Heat 12 with FAIR_HEAT_PER_VISITOR 5 gives 2 passengers; zero or negative heat gives
            // none.
            for (int i = 0; i < fsDA.storeHeat / GameConst.FAIR_HEAT_PER_VISITOR; i++)
                list.Add(fsDA.storeIndex + "," + Random.Range(1, GameConst.VISITOR_TYPE_COUNT + 1));
        }
        return list;
    }

    //街上走来的顾客：按各店热度的比例挑一家，群体随机
    public void AddStreetVisitor()
    {
        int rn = 0;
        foreach (FairStoreEntityData fsDA in storeList)
            rn += Mathf.Max(0, fsDA.storeHeat);
        // With heats 10, 0 and 5, rn is drawn from 0 to 14: 0–9 picks the first store and 10–14
        // the third. With a total of 0, rn stays 0 and never drops below zero, so no visitor is
        // added.
        rn = Random.Range(0, rn);
        foreach (FairStoreEntityData fsDA in storeList)
        {
            rn -= Mathf.Max(0, fsDA.storeHeat);
            if (rn < 0)
            {
                fsDA.readyVisitorList.Add(Random.Range(1, GameConst.VISITOR_TYPE_COUNT + 1));
                return;
            }
        }
    }

    //该店还有库存的道具里，群体需求有该顾客群体的：箱子 - 道具ID
    public Dictionary<FairStoreBoxEntityData, int> CheckFairCrowdBuyProps(int visitorType, FairStoreEntityData fsDA)
    {
        Dictionary<FairStoreBoxEntityData, int> dic = new Dictionary<FairStoreBoxEntityData, int>();
        foreach (FairStoreBoxEntityData fsbDA in caseBoxDic.Values)
        {
            if (fsbDA.storeIndex != fsDA.storeIndex)
                continue;
            // Each box's props is in the store's list because AddStore and the FairStoreEntityData
            // constructor are built from the same ids.
            FairPropsInfoData fpiDA = fsDA.GetFairPropsInfoData(fsbDA.propsID);
            // Only stock and audience are checked, so a box that is still closed or broken is
            // included too.
            if (fpiDA.storeCount > 0 && fpiDA.pVO.audience.ContainsKey(visitorType))
                dic.Add(fsbDA, fsbDA.propsID);
        }
        return dic;
    }
}
