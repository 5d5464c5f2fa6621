//解雇
public class SCFireBehavior : BaseStoreClerkBehavior
{
    public SCFireBehavior()
    {
        // Sets the type tag only; the base class supplies everything else.
        type = StoreClerkBehaviorType.fire;
    }
}
