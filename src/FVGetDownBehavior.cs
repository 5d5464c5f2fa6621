//下车：沿街走到自己店铺货架的一侧（单数店在左进），进到货架层购物
public class FVGetDownBehavior : BaseFairVisitorBehavior
{
    public FVGetDownBehavior()
    {
        type = FairVisitorBehaviorType.getDown;
    }

    public override void EnterBehavior(FairVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        // Store 3 is odd and walks to x -440, while store 4 walks to 440; arriving moves the
        // visitor to layer 0 and starts shopping.
        MoveToPos(visitorEty.data.storeIndex % 2 == 1 ? -440 : 440, GetInStore);
    }

    private void GetInStore()
    {
        visitorEty.ChangeLayer(visitorEty.data.storeIndex, 0);
        visitorEty.ChangeBehavior(FairVisitorBehaviorType.shopping);
    }
}
