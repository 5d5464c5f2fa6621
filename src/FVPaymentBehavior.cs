/*
 * Entering walks the visitor to its side's edge, moves it to layer 2 and appends it to the store's
 * waitToPaymentVisitorList, whose order is the queue order. FineWorkCounter re-derives each
 * position from the list index and is called both on arrival and by the departing payer for
 * everyone still queued. Only the head sets isPaying, which stops it from being restarted, and a
 * visitor who is not at the head stands still at its slot. ExitBehavior removes the visitor from
 * the queue and releases its progress bar.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the visitor round to the front of its store's counter and queues there (the head 40 from
/// the counter, the others 30 apart). While a clerk is at the counter the head pays: the sale is
/// counted, the queue moves up, and the last one tells the clerks that nobody waits any more.
/// </summary>
public class FVPaymentBehavior : BaseFairVisitorBehavior
{
    private FairStoreEntityData fsDA;
    private SliderUI sldUI;
    private float paymentTime;
    private float processTime;
    private bool isPaying;

    public FVPaymentBehavior()
    {
        type = FairVisitorBehaviorType.payment;
    }

    public override void EnterBehavior(FairVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.data.storeIndex);
        isPaying = false;
        MoveToBackstage(MoveToFrontCallBack);
    }

    public override void ExitBehavior()
    {
        // Remove is a no-op if Payment already took this visitor out of the list.
        fsDA.waitToPaymentVisitorList.Remove(this);
        fsDA = null;
        if (sldUI != null)
        {
            sldUI.CleanUp();
            sldUI = null;
        }
        base.ExitBehavior();
    }

    private void MoveToFrontCallBack()
    {
        visitorEty.ChangeLayer(fsDA.storeIndex, 2);
        fsDA.waitToPaymentVisitorList.Add(this);
        // Without a counter clerk the visitor just walks to its slot with no callback and waits
        // there.
        if (fsDA.hasWorkCounter)
            FineWorkCounter();
        else
            MoveToPos(GetWaitPosX(), null);
    }

    //柜台有店员了：队首去结账，其余的排到自己的位置
    public void FineWorkCounter()
    {
        // Guards against a second call restarting the head's walk and timer.
        if (isPaying)
            return;
        if (fsDA.waitToPaymentVisitorList.IndexOf(this) == 0)
        {
            isPaying = true;
            //收银能力越高越快，至少1秒：收银4为3秒
            ClerkData cDA = fsDA.CounterClerk;
            // Cashier 2 with no bonus gives 4 seconds; cashier 8 or more is held at 1, which also
            // keeps the division in Payment away from zero.
            paymentTime = Mathf.Max(1, 5 - (cDA.cashier + cDA.addCashier) * 0.5f);
            MoveToPos(GetWaitPosX(), StartPayment);
        }
        else
        {
            MoveToPos(GetWaitPosX(), null);
        }
    }

    private float GetWaitPosX()
    {
        // For store 1 (odd) with its counter at x 100, the visitor at index 2 stands at 100 - (40
        // + 60) = 0; even stores queue on the positive side.
        float side = fsDA.storeIndex % 2 == 1 ? -1 : 1;
        int index = fsDA.waitToPaymentVisitorList.IndexOf(this);
        // counterPosXDic must hold an entry for this store, or the lookup throws.
        return visitorEty.mgr.storeUI.counterPosXDic[fsDA.storeIndex] + side * (40 + index * 30);
    }

    private void StartPayment()
    {
        sldUI = SliderUI.GetNewEntity();
        sldUI.SetParent(visitorEty.transform);
        sldUI.transfrom.anchoredPosition = new Vector2(0, 130);
        sldUI.SetProgress(0);
        // processTime counts down from the full payment time.
        processTime = paymentTime;
        fun = Payment;
    }

    private void Payment()
    {
        processTime -= Time.deltaTime;
        // The fraction rises from 0 to 1 as processTime falls to 0.
        sldUI.SetProgress((paymentTime - processTime) / paymentTime);
        if (processTime > 0)
            return;
        // Every bought quantity is added to the store's sales before the basket is emptied.
        foreach (int count in visitorEty.data.shoppingDic.Values)
            fsDA.sellCount += count;
        visitorEty.data.shoppingDic.Clear();
        visitorEty.assets.transfrom.Find("img_backet").gameObject.SetActive(true);

        List<FVPaymentBehavior> visitorList = fsDA.waitToPaymentVisitorList;
        // Removing the payer first shifts every other index down by one, so each remaining visitor
        // recomputes a slot 30 units closer, and the new head starts paying.
        visitorList.Remove(this);
        if (visitorList.Count == 0)
        {
            BaseSingle<EventManager>.GetInstance().Send("NO_VISITOR_PAYMENT");
        }
        else if (fsDA.hasWorkCounter)
        {
            foreach (FVPaymentBehavior visitor in visitorList.ToArray())
                visitor.FineWorkCounter();
        }
        // Changing behaviour runs ExitBehavior, which releases this payer's progress bar.
        visitorEty.ChangeBehavior(FairVisitorBehaviorType.leave);
    }
}
