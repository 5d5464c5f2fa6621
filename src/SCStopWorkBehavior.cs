//下班
public class SCStopWorkBehavior : BaseStoreClerkBehavior
{
    public SCStopWorkBehavior()
    {
        // Only sets the type; the base behavior is left unchanged.
        type = StoreClerkBehaviorType.stopWork;
    }
}
