//空闲：站着等，每帧向店铺要活
public class FCWaitBehavior : BaseFairClerkBehavior
{
    public FCWaitBehavior()
    {
        type = FairClerkBehaviorType.wait;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        // ClerkFree is called on every Update, so the store is asked every frame until it gives
        // the clerk another behaviour.
        fun = FindWork;
    }

    private void FindWork()
    {
        clerkEty.storeEty.executeMgr.ClerkFree(clerkEty);
    }
}
