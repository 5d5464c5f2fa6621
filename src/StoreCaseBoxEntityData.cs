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

    public int GetCaseLayer()
    {
        return caseIndex / 2 + 1;
    }

    public int GetCapacity()
    {
        return GameConst.CASE_BOX_CAPACITY;
    }

    //库存里还有没上架的道具，且箱子没满
    public bool HasStock()
    {
        return spiDA.storeCount > spiDA.caseCount && spiDA.caseCount < GetCapacity();
    }
}
