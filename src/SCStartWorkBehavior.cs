//上班
public class SCStartWorkBehavior : BaseStoreClerkBehavior
{
    public SCStartWorkBehavior()
    {
        // Only the type is set here; all behavior is inherited.
        type = StoreClerkBehaviorType.startWork;
    }
}
