/*
 * Runs a clerk's checkout duty using two MyStoreManager lists. On enter it claims a counter from
 * freeCounterList, walks the clerk to it, and then takes visitors from the front of
 * waitToPaymentVisitorList. ExitBehavior puts the claimed counter back, so two clerks never hold
 * the same counter.
 */
using System.Collections.Generic;

/// <summary>
/// Takes a free counter, walks the clerk to it and stays while visitors wait to pay; once the queue
/// is empty and no payment runs, the counter is freed again.
/// </summary>
public class SCPaymentBehavior : BaseStoreClerkBehavior
{
    SCBaseCounterFunctionData counter;

    public SCPaymentBehavior()
    {
        type = StoreClerkBehaviorType.payment;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        if (msm.freeCounterList.Count > 0)
        {
            counter = msm.freeCounterList[0];
            // Removing the counter at once stops another clerk entering this behavior from
            // claiming it too.
            msm.freeCounterList.RemoveAt(0);

            // Layer 0 is where the counters are; a clerk on another layer goes through the
            // backstage first.
            if (clerkEty.layerIndex != 0)
                MoveToBackstage(MoveToCounterLayerCallBack);
            else
                MoveToCounterLayerCallBack();
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        // Null when no counter was free on entry, so nothing is returned twice.
        if (counter != null)
        {
            BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Add(counter);
            counter = null;
        }
        base.ExitBehavior();
    }

    void MoveToCounterLayerCallBack()
    {
        clerkEty.ChangeLayer(0, 0);
        // 站在结帐台左边40，客人站在右边
        MoveToPos(counter.sfcEtyDA.itemUI.transfrom.anchoredPosition.x - 40, Payment);
    }

    //把队首的客人交给结帐台，后面的客人往前排
    void Payment()
    {
        List<SVPaymentBehavior> visitorList = BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList;
        if (!counter.isPaymenting && visitorList.Count > 0)
        {
            SVPaymentBehavior visitor = visitorList[0];
            visitorList.RemoveAt(0);
            counter.clerkDA = clerkEty.data;
            visitor.TakeCounter(counter);
            // Tells the waiting visitors to move up now that the head of the queue has left it.
            BaseSingle<EventManager>.GetInstance().Send("RESET_PAYMENT_VISITOR_POS");
        }
        else if (!counter.isPaymenting)
            ClerkFree();
    }
}
