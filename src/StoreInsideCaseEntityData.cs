/*
 * Holds one case slot on a floor: its case id and config, build progress, function data, boxes,
 * the UI showing it and a dispatcher for case changes. The states build on each other: HasCase
 * needs an id above 0, IsBuilding also needs progress below 1, and IsActivity means a case that
 * has finished building.
 */
using System.Collections.Generic;

//楼层里的一个展柜位置，caseID为0时是空位
public class StoreInsideCaseEntityData : BaseVO
{
    public int floorIndex;
    public int caseIndex;
    public int caseID;
    public CaseVO cVO;
    public float buildProgress = 1;//布置进度，到1完成
    public SCBaseFunctionData function;
    public StoreCaseItemUI itemUI;
    public List<StoreCaseBoxEntityData> boxList = new List<StoreCaseBoxEntityData>();

    private EventDispatcher<EventData> onCaseChange = new EventDispatcher<EventData>();
    //位置上换了展柜
    public EventDispatcher<EventData> OnCaseChange
    {
        get { return onCaseChange; }
    }

    public bool IsBuilding
    {
        get { return HasCase() && buildProgress < 1; }
    }

    //布置好的展柜才能用
    public bool IsActivity
    {
        get { return HasCase() && !IsBuilding; }
    }

    public bool IsVisitCase
    {
        get { return function is SCFunction.SCBaseVisitCaseFunctionData; }
    }

    public bool HasCase()
    {
        return caseID > 0;
    }

    //每层左右两个展柜，0、1号在第1层
    public int GetCaseLayer()
    {
        // There are two slots per layer: caseIndex 0-1 gives layer 1, and 4-5 gives layer 3.
        return caseIndex / 2 + 1;
    }
}
