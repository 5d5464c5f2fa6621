//新店员
public class SCNewGayBehavior : BaseStoreClerkBehavior
{
    public SCNewGayBehavior()
    {
        // Only tags the type; no enter logic or callback is added.
        type = StoreClerkBehaviorType.newGay;
    }
}
