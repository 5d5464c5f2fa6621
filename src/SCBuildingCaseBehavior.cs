/*
 * Makes a clerk build a store case. On entry the clerk claims the first case in the manager's
 * buildingCaseList and removes it so no other clerk takes it. The clerk walks there, going through
 * the backstage when the layer or floor differs, then advances construction each frame at a speed
 * derived from the clerk's data. Finishing the case, any change event on the case, or a waiting
 * paying visitor while a counter is free ends the work through ClerkFree. ExitBehavior requeues an
 * unfinished case and tears down the listener, animation and tips.
 */
using UnityEngine;

public class SCBuildingCaseBehavior : BaseStoreClerkBehavior {
    StoreCaseItemUI occupyCase;
    float buildingSp;

    public SCBuildingCaseBehavior()
    {
        type = StoreClerkBehaviorType.buildingCase;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        if (msm.buildingCaseList.Count > 0)
        {
            occupyCase = msm.buildingCaseList[0];
            msm.buildingCaseList.Remove(occupyCase);

            // The case's layer and floor must both match; otherwise the clerk first walks to the
            // backstage edge.
            if (clerkEty.layerIndex != occupyCase.caseEtyDA.GetCaseLayer() || clerkEty.floorIndex != occupyCase.caseEtyDA.floorIndex) {
                MoveToBackstage(MoveToCaseLayerCallBack);
            } else {
                MoveToCaseLayerCallBack();
            }

            buildingSp = ClerkFormulaUtility.StoreClerkBuildingSpeed(clerkEty.data);

            // Any change to the claimed case ends the job through ClerkFree.
            occupyCase.caseEtyDA.OnCaseChange.AddListener(OnCaseChangeHandle);
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        if (occupyCase != null)
        {
            // A case is put back only if it still exists and is still under construction, so
            // finished or removed cases are not queued again.
            if (occupyCase.caseEtyDA.HasCase() && occupyCase.caseEtyDA.IsBuilding)
            {
                BaseSingle<MyStoreManager>.GetInstance().buildingCaseList.Add(occupyCase);
            }

            occupyCase.ani_building.SetActive(false);

            occupyCase.caseEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);

            occupyCase = null;
        }


        if (tips1 != null)
        {
            Object.Destroy(tips1.gameObject);
            tips1 = null;
        }

        if (tips2 != null)
        {
            Object.Destroy(tips2.gameObject);
            tips2 = null;
        }


        base.ExitBehavior();
    }


    void OnCaseChangeHandle(EventData e)
    {
        ClerkFree();
    }

    /// <summary>
    /// Switches to the case's floor and layer first; GetCasePosX then gives the x to walk to on
    /// that layer.
    /// </summary>
    void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(occupyCase.caseEtyDA.floorIndex, occupyCase.caseEtyDA.GetCaseLayer());
        float px = clerkEty.GetCasePosX(occupyCase.caseEtyDA.caseIndex);
        MoveToPos(px, MoveToCaseCallBack);
    }

    RectTransform tips1, tips2;
    void MoveToCaseCallBack()
    {
        fun = BuildingCase;

        occupyCase.ani_building.SetActive(true);
        GameEntityTalkUtility.ShowClerk_Shelf_Carry_Building_Talk(clerkEty);

        // Each tip is parented to the case so it can be placed with case-local offsets. It is then
        // moved under the floor with worldPositionStays set to true, so it keeps its on-screen
        // spot.
        tips1 = StoreEntityTipsUI.GetTipEntity("TipsFix");
        tips1.SetParent(occupyCase.transfrom);
        tips1.anchoredPosition = new Vector2(-136, -40);
        tips1.localScale = Vector3.one;
        tips1.SetParent(clerkEty.mgr.storeUI.floorDic[clerkEty.floorIndex], true);

        tips2 = StoreEntityTipsUI.GetTipEntity("TipsFix");
        tips2.SetParent(occupyCase.transfrom);
        tips2.anchoredPosition = new Vector2(50, -30);
        tips2.localScale = Vector3.one;
        tips2.GetComponent<Animator>().speed = 0.5f;
        tips2.SetParent(clerkEty.mgr.storeUI.floorDic[clerkEty.floorIndex], true);

        // Resets the payment-check timer at the start of building.
        buildingT = 0;
    }


    float buildingT = 0;
    void BuildingCase()
    {
        // BuildingCase on the case returns true once construction completes. Each frame
        // contributes deltaTime × buildingSp.
        if (occupyCase.BuildingCase(Time.deltaTime * buildingSp))
        {
            clerkEty.AddSubExp(ClerkFormulaUtility.ClerkBuildingCaseAddExp());

            // HP is deducted only while the clerk is not already tired.
            if (!clerkEty.data.IsTired)
            {
                clerkEty.MinusHp(ClerkFormulaUtility.Get布置减少体力(clerkEty.data));
            }
            GameEntityTalkUtility.ShowClerk_Shelf_Building_Complete_Talk(clerkEty);

            ClerkFree();
        }
        else
        {

            //检查有没有客人需要收银
            buildingT += Time.deltaTime;
            // Roughly every five seconds, the clerk checks whether a visitor is waiting to pay and
            // a counter is free. If both hold, building stops so ClerkFree can reassign the clerk;
            // an unfinished case can then be requeued by ExitBehavior.
            if (buildingT > 5)
            {
                buildingT = 0;

                MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
                if (msm.waitToPaymentVisitorList.Count > 0 && msm.freeCounterList.Count > 0)
                {
                    ClerkFree();
                }
            }
        }
    }


}
