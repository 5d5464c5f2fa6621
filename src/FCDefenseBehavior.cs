/*
 * Takes the oldest entry from the store's waitToDefenseList, walks to the layer where it was
 * attacked, then to the attacked box or to the storefront. On arrival it sends a counterattack
 * event if the target is still in underAttackList, and then it waits until the target leaves that
 * list before going back to wait. The store and layer change always goes through the edge walk,
 * ChangeLayer and then MoveToTarget, in that order.
 */
using System.Collections.Generic;

//防守：走到被攻击的货箱（货架层）或自家门前，攻击还在就反击，由攻击方定胜负；攻击已结束就回去待命
public class FCDefenseBehavior : BaseFairClerkBehavior
{
    private BaseVO target;//被攻击的货箱或本店
    private int layer;

    public FCDefenseBehavior()
    {
        type = FairClerkBehaviorType.defense;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        List<BaseVO> list = clerkEty.storeEty.executeMgr.waitToDefenseList;
        // The list must be non-empty when this behaviour is entered; entries are taken first in,
        // first out.
        target = list[0];
        list.RemoveAt(0);
        // Box targets are defended on layer 0; anything else, the store itself, on layer 2.
        layer = target is FairStoreBoxEntityData ? 0 : 2;
        // A clerk in another store or on another layer first walks to its side's edge before
        // switching.
        if (clerkEty.storeIndex != clerkEty.storeEty.data.storeIndex || clerkEty.layerIndex != layer)
            MoveToBackstage(MoveToLayerCallBack);
        else
            fun = MoveToTarget;
    }

    public override void ExitBehavior()
    {
        target = null;
        base.ExitBehavior();
    }

    private void MoveToLayerCallBack()
    {
        clerkEty.ChangeLayer(clerkEty.storeEty.data.storeIndex, layer);
        fun = MoveToTarget;
    }

    //货箱前或门前抢客者的右边
    private void MoveToTarget()
    {
        FairStoreBoxEntityData fsbDA = target as FairStoreBoxEntityData;
        // A box target gives the box's x from the manager; the store itself gives x 60.
        MoveToPos(fsbDA != null ? clerkEty.storeEty.mgr.GetStoreBoxPos(fsbDA.storeIndex, fsbDA.boxIndex) : 60, CounterattackCallBack);
    }

    private void CounterattackCallBack()
    {
        // Setting the wait step first means that even when the attack is already over,
        // WaitForResult runs on the next frame and returns the clerk to waiting.
        fun = WaitForResult;
        if (!clerkEty.storeEty.executeMgr.underAttackList.Contains(target))
            return;
        // The event name and the parameter key both depend on the target kind: fsbDA for a box,
        // fsDA for the store.
        bool isBox = layer == 0;
        EventData ed = new EventData(isBox ? "FAIR_COUNTERATTACK_BOX" : "FAIR_COUNTERATTACK_ROBGUEST");
        ed.SetParameter(isBox ? "fsbDA" : "fsDA", target);
        ed.SetParameter("defClerk", clerkEty);
        ed.Send();
        ed.CleanUp();
    }

    //攻击方打完会改变防守方的行为；攻击已结束则回去待命
    private void WaitForResult()
    {
        if (!clerkEty.storeEty.executeMgr.underAttackList.Contains(target))
            clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
    }
}
