using System.Collections.Generic;

/// <summary>
/// Gives free clerks work. ClerkFree only lists the clerk (its behaviour then changes to wait); each
/// frame every listed clerk takes the next work there is, in this order: man a counter while
/// visitors wait to pay, unload an arrived truck, restock an empty box, build a case, build a front
/// case. Without work the clerk stays listed and waits.
/// </summary>
public class StoreClerkExecuteMgr
{
    private List<StoreClerkEntity> freeClerkList = new List<StoreClerkEntity>();

    public void ClerkFree(StoreClerkEntity clerkEty)
    {
        if (!freeClerkList.Contains(clerkEty))
            freeClerkList.Add(clerkEty);
    }

    public void Update()
    {
        foreach (StoreClerkEntity clerkEty in freeClerkList.ToArray())
        {
            StoreClerkBehaviorType type = GetWork();
            if (type == StoreClerkBehaviorType.wait)
                return;
            freeClerkList.Remove(clerkEty);
            clerkEty.ChangeBehavior(type);
        }
    }

    private StoreClerkBehaviorType GetWork()
    {
        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        if (msm.waitToPaymentVisitorList.Count > 0 && msm.freeCounterList.Count > 0)
            return StoreClerkBehaviorType.payment;
        if (msm.arriveTruckList.Count > 0)
            return StoreClerkBehaviorType.dischargeCargo;
        if (msm.emptyCaseBoxList.Count > 0)
            return StoreClerkBehaviorType.shelves;
        if (msm.buildingCaseList.Count > 0)
            return StoreClerkBehaviorType.buildingCase;
        if (msm.buildingFrontCaseList.Count > 0)
            return StoreClerkBehaviorType.buildingFrontCase;
        return StoreClerkBehaviorType.wait;
    }
}
