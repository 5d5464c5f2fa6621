//给一家店的空闲店员派活：有客人排队而结帐台没人就去结帐台，有等开箱的道具就去上架，否则等待
public class FairExecuteMgr
{
    private FairStoreEntityData data;

    public FairExecuteMgr(FairStoreEntityData _data)
    {
        data = _data;
    }

    public void ClerkFree(FairClerkEntity clerkEty)
    {
        if (data.waitToPaymentVisitorList.Count > 0 && data.CounterClerk == null)
            clerkEty.ChangeBehavior(FairClerkBehaviorType.payment);
        else if (data.emptyCasePropsList.Count > 0)
            clerkEty.ChangeBehavior(FairClerkBehaviorType.shelves);
        else
            clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
    }

    //结帐台的店员离开了
    public void ReleaseCounter()
    {
        data.hasWorkCounter = false;
        data.CounterClerk = null;
    }
}
