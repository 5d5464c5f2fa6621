//拥有的展示柜信息
public class StoreCaseInfoData : BaseVO
{
    /// <summary>
    /// Setting id loads the case config into cVO.
    /// </summary>
    public new int id
    {
        get { return base.id; }
        set
        {
            // cVO is reloaded on every set, even when the id does not change, and before base.id
            // takes the new value.
            cVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(value);
            base.id = value;
        }
    }
    public CaseVO cVO;//展示柜配置数据
    public int storeCount;//拥有的数量
    public bool isNew;//NEW标记

    //没有摆在店里的数量
    public int RemainCount
    {
        get
        {
            MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
            // Cases counted at index -1 are subtracted as well as those on every floor in
            // floorList: 5 owned, 1 at -1 and 2 on floors leaves 2.
            int count = storeCount - msm.GetStoreCaseCountInFloor(-1, id);
            foreach (StoreFloorEntityData fDA in msm.floorList)
                count -= msm.GetStoreCaseCountInFloor(fDA.floorIndex, id);
            return count;
        }
    }
}
