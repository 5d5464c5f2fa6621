//累了：走到后台去休息
public class SCTiredBehavior : BaseStoreClerkBehavior
{
    public SCTiredBehavior()
    {
        type = StoreClerkBehaviorType.tired;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        clerkEty.ShowTalk("好累，休息一下");
        // After the walk the clerk switches to rest, which refills hp once the rest time has
        // passed.
        MoveToBackstage(MoveToBackstageCallBack);
    }

    void MoveToBackstageCallBack()
    {
        clerkEty.ChangeBehavior(StoreClerkBehaviorType.rest);
    }
}
