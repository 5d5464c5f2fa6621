//展柜功能类型：普通货架由店员补货，自动上架的货架卸货时直接补满，参观柜让顾客进去看
public enum StoreCaseFunctionType
{
    /// <summary>
    /// The first member, shelf, is what default(StoreCaseFunctionType) gives.
    /// </summary>
    shelf,
    autoShelf,
    visitCase
}
