//空闲：站着等工作，由StoreClerkExecuteMgr分配
public class SCWaitBehavior : BaseStoreClerkBehavior
{
    public SCWaitBehavior()
    {
        // Sets only the type; no enter logic or callback is added.
        type = StoreClerkBehaviorType.wait;
    }
}
