//去展会
public class SCStartFairBehavior : BaseStoreClerkBehavior
{
    public SCStartFairBehavior()
    {
        // Tags the type and nothing else; there are no overrides.
        type = StoreClerkBehaviorType.startFair;
    }
}
