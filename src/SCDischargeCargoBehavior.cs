/*
 * Makes a clerk unload an arrived truck. The first truck in arriveTruckList is claimed and
 * removed, and the clerk walks to x = 0 on layer 6, going through the backstage first if needed. A
 * countdown set from the clerk's data fills a progress slider. When it ends, the clerk walks back
 * to 440 showing the carried box, then sends DISCHARGE_CARGO_COMPLETE. If the behavior exits
 * before the truck's isDC flag is true, the truck is queued again and TRUCK_ARRIVE is re-sent.
 */
using UnityEngine;

public class SCDischargeCargoBehavior : BaseStoreClerkBehavior {
    StoreTruckEntityData dischargeTruck;

    public SCDischargeCargoBehavior()
    {
        type = StoreClerkBehaviorType.dischargeCargo;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        if (msm.arriveTruckList.Count > 0)
        {
            dischargeTruck = msm.arriveTruckList[0];
            msm.arriveTruckList.Remove(dischargeTruck);

	        // Only the layer matters here; on layer 6 the clerk walks straight to x = 0.
	        if (clerkEty.layerIndex != 6) {
                MoveToBackstage(MoveToStreetCallBack);
            } else {
                MoveToPos(0, MoveToDischargeCargoCallBack);
            }
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        clerkEty.transform.Find("img_box").gameObject.SetActive(false);

        // A truck is returned only while isDC is false, so a finished truck is not offered again.
        if (dischargeTruck != null && !dischargeTruck.isDC)
        {
            BaseSingle<MyStoreManager>.GetInstance().arriveTruckList.Add(dischargeTruck);
            BaseSingle<EventManager>.GetInstance().Send("TRUCK_ARRIVE");
        }

        if (sldUI != null)
        {
            sldUI.CleanUp();
            sldUI = null;
        }
        dischargeTruck = null;
        base.ExitBehavior();
    }


    void MoveToStreetCallBack()
    {
        // Places the clerk at x = 440 before switching to layer 6, so the walk to 0 starts from
        // that edge.
        Vector2 oriPos = clerkEty.transform.anchoredPosition;
        oriPos.x = 440;
        clerkEty.transform.anchoredPosition = oriPos;

        clerkEty.ChangeLayer(0, 6);

        MoveToPos(0, MoveToDischargeCargoCallBack);
    }


    SliderUI sldUI;
    float dcTime;
    float processTime;
    void MoveToDischargeCargoCallBack()
    {
        sldUI = SliderUI.GetNewEntity();
        sldUI.SetParent(clerkEty.transform);
        sldUI.transfrom.anchoredPosition = new Vector2(0, 100);
        sldUI.transfrom.SetAsFirstSibling();
        sldUI.SetProgress(0);

        // dcTime is the total duration and processTime counts down from it.
        dcTime = ClerkFormulaUtility.StoreClerkDischargeCargoTime(clerkEty.data);
        processTime = dcTime;

        fun = DischargeCargo;

        GameEntityTalkUtility.ShowClerk_Shelf_Carry_Building_Talk(clerkEty);
    }

    void DischargeCargo()
    {
        processTime -= Time.deltaTime;

        if (processTime <= 0)
        {
            clerkEty.AddSubExp(ClerkFormulaUtility.ClerkDischargeCargoAddExp());

            if (!clerkEty.data.IsTired)
            {
                clerkEty.MinusHp(ClerkFormulaUtility.Get上架收货减少体力(clerkEty.data));
            }
            // MoveToPos replaces `fun`, so DischargeCargo stops running after this frame.
            MoveToPos(440, ComeStoreCallBack);


            sldUI.CleanUp();
            sldUI = null;

            // The box stays visible during the walk back; ExitBehavior hides it again.
            clerkEty.transform.Find("img_box").gameObject.SetActive(true);
        }
        else
        {
            // Progress is the elapsed fraction: with dcTime = 4 and processTime = 1 it shows 0.75.
            sldUI.SetProgress((dcTime - processTime) / dcTime);
        }
    }



    void ComeStoreCallBack()
    {
        // The completion event is sent before ClerkFree switches the clerk to its next behavior.
        BaseSingle<EventManager>.GetInstance().Send("DISCHARGE_CARGO_COMPLETE");
        ClerkFree();
    }


}
