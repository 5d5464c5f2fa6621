//一种道具及其数量（卡车的货物）
public class PropsData : BaseVO
{
    /// <summary>
    /// How many units of the props named by the inherited id.
    /// </summary>
    public int count;
}
