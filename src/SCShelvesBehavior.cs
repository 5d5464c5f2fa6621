/*
 * Works the emptyCaseBoxList queue that StoreCaseBoxItemUI.SubProps fills. EnterBehavior claims
 * the first box and sets isClerkCatch, so SubProps won't queue that box again. The clerk then
 * walks to the box's floor and layer, and Shelves sets the shelf count. ExitBehavior clears the
 * flag so the box can be queued again later.
 */
using UnityEngine;

/// <summary>
/// Takes the first box waiting for restock, walks the clerk to its case and fills it from the
/// store's stock up to its capacity.
/// </summary>
public class SCShelvesBehavior : BaseStoreClerkBehavior
{
    StoreCaseBoxEntityData boxEtyDA;

    public SCShelvesBehavior()
    {
        type = StoreClerkBehaviorType.shelves;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        if (msm.emptyCaseBoxList.Count > 0)
        {
            boxEtyDA = msm.emptyCaseBoxList[0].boxEtyDA;
            msm.emptyCaseBoxList.RemoveAt(0);
            boxEtyDA.isClerkCatch = true;

            // A change of floor or layer goes through the backstage; on the same floor and layer
            // the clerk walks straight to the box.
            if (clerkEty.layerIndex != boxEtyDA.GetCaseLayer() || clerkEty.floorIndex != boxEtyDA.floorIndex)
                MoveToBackstage(MoveToCaseLayerCallBack);
            else
                MoveToCaseLayerCallBack();
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        if (boxEtyDA != null)
        {
            boxEtyDA.isClerkCatch = false;
            boxEtyDA = null;
        }
        base.ExitBehavior();
    }

    void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(boxEtyDA.floorIndex, boxEtyDA.GetCaseLayer());
        MoveToPos(clerkEty.GetCasePosX(boxEtyDA.caseIndex), Shelves);
    }

    void Shelves()
    {
        StorePropsInfoData spiDA = boxEtyDA.spiDA;
        // The count is set, not added, because storeCount already includes shelved items. Say
        // capacity is 10: a storeCount of 4 gives 4, and 25 gives 10.
        spiDA.caseCount = Mathf.Min(boxEtyDA.GetCapacity(), spiDA.storeCount);
        boxEtyDA.itemUI.Refresh();

        // A clerk who is already tired loses no more hp here.
        if (!clerkEty.data.IsTired)
            clerkEty.MinusHp(ClerkFormulaUtility.Get上架收货减少体力(clerkEty.data));
        GameEntityTalkUtility.ShowClerk_Shelf_Building_Complete_Talk(clerkEty);

        ClerkFree();
    }
}
