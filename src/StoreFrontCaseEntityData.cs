//门前的一个柜子位置，caseID为0时是空位
public class StoreFrontCaseEntityData : BaseVO
{
    public int caseIndex;
    public int caseID;
    public CaseVO cVO;
    public float buildProgress = 1;//布置进度，到1完成
    public StoreFrontCaseItemUI itemUI;

    public bool IsBuilding
    {
        // A slot counts as building only when it has a case and its progress is below 1; the
        // default of 1 means finished.
        get { return HasCase() && buildProgress < 1; }
    }

    public bool HasCase()
    {
        // Negative ids count as empty too.
        return caseID > 0;
    }
}
