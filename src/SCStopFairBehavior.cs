//从展会回来
public class SCStopFairBehavior : BaseStoreClerkBehavior
{
    public SCStopFairBehavior()
    {
        // Sets just the type tag; it adds no enter or exit logic.
        type = StoreClerkBehaviorType.stopFair;
    }
}
