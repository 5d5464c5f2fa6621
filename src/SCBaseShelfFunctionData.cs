//货架功能：柜子里的道具箱如何补货
public class SCBaseShelfFunctionData : SCBaseFunctionData
{
    /// <summary>
    /// Boxes read this: autoShelf boxes skip the clerk restock queue.
    /// </summary>
    public StoreCaseFunctionType SCType;
}
