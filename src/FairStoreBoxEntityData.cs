//展台上的道具箱：开展时道具还在箱子里，店员开箱后才能买
public class FairStoreBoxEntityData : BaseVO
{
    public int storeIndex;
    public int boxIndex;
    public int propsID;
    public bool isDestroy;//正被对手破坏
    public bool isFix;//正在修
    public bool isIntact = true;//完好，被破坏后为false，修好再为true
    public FairStoreBoxItemUI itemUI;

    /// <summary>
    /// True from the start; FairStoreBoxItemUI.OpenBox clears it.
    /// </summary>
    public bool IsInBox { get; set; } = true;

    //已开箱、完好且不在修，可以买
    public bool IsActivity
    {
        get { return !IsInBox && isIntact && !isFix; }
    }

    //热度：道具的热度
    public float Heat
    {
        // Read from config on every access rather than stored, so it always matches the props'
        // current config value.
        get { return BaseSingle<ConfigManager>.GetInstance().GetPropsVO(propsID).heat; }
    }
}
