//离开：走到边上后回收
public class FVLeaveBehavior : BaseFairVisitorBehavior
{
    public FVLeaveBehavior()
    {
        type = FairVisitorBehaviorType.leave;
    }

    public override void EnterBehavior(FairVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        // On arrival Recovery becomes the per-frame step, so it runs from the next Update onward.
        MoveToBackstage(visitorEty.Recovery);
    }
}
