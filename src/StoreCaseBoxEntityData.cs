/*
 * Describes one props box in an inside case. Its shelf count and stock live on the shared props
 * entry spiDA, so every box holding that props sees the same numbers. Read-only properties expose
 * the case, props and shelf settings that other code checks.
 */
using System.Collections.Generic;

//展柜里的一个道具箱，上架数量记在道具的caseCount上
public class StoreCaseBoxEntityData : BaseVO
{
    public StoreCaseBoxItemUI itemUI;
    public int floorIndex;
    public int caseIndex;
    public int boxIndex;
    public int propsID;
    public StorePropsInfoData spiDA;
    public bool isClerkCatch;//已有店员来补货
    public SCBaseShelfFunctionData shelfFDA;
    public StoreInsideCaseEntityData caseEtyDA;//所在的展柜

    private EventDispatcher<EventData> onPropsChange = new EventDispatcher<EventData>();
    //箱子里换了道具
    public EventDispatcher<EventData> OnPropsChange
    {
        get { return onPropsChange; }
    }

    //展柜布置好且道具在卖
    public bool IsActivity
    {
        get { return caseEtyDA.IsActivity && spiDA.IsOnSell; }
    }

    //热度：道具的热度
    public float Heat
    {
        get { return spiDA.pVO.heat; }
    }

    public int TopAudienceType
    {
        get { return spiDA.pVO.topAudienceType; }
    }

    //自动上架的展柜缺货不扣评价
    public bool CCHasFeedBackSafe
    {
        get { return shelfFDA.SCType == StoreCaseFunctionType.autoShelf; }
    }

    //展柜配置对各顾客群体的满意值，没配的群体为0
    public Dictionary<int, int> CCFeedBack
    {
        get
        {
            // Every type from 1 to VISITOR_TYPE_COUNT gets a key; TryGetValue leaves 0 when the
            // case config leaves a type out.
            Dictionary<int, int> dic = new Dictionary<int, int>();
            for (int type = 1; type <= GameConst.VISITOR_TYPE_COUNT; type++)
            {
                int value;
                caseEtyDA.cVO.audFeedback.TryGetValue(type, out value);
                dic[type] = value;
            }
            return dic;
        }
    }

    public int GetCaseLayer()
    {
        return caseEtyDA.GetCaseLayer();
    }

    public int GetCapacity()
    {
        return GameConst.CASE_BOX_CAPACITY;
    }

    //库存里还有没上架的道具，且箱子没满
    public bool HasStock()
    {
        // Say capacity is 10: storeCount 5 with caseCount 3 gives true; storeCount 3 with
        // caseCount 3 gives false, since nothing is left to shelve.
        return spiDA.storeCount > spiDA.caseCount && spiDA.caseCount < GetCapacity();
    }
}
