//进修
public class SCDoMissionBehavior : BaseStoreClerkBehavior
{
    public SCDoMissionBehavior()
    {
        // Only sets the type tag and adds no enter or exit logic.
        type = StoreClerkBehaviorType.mission;
    }
}
