/*
 * Makes a clerk build a storefront case, following the same claim, walk, build and release cycle
 * as the in-store case behavior. The first entry of buildingFrontCaseList is claimed and removed,
 * and the clerk walks to it on layer 0. Construction advances each frame until done, or until a
 * paying visitor with a free counter pulls the clerk away. There is no case-change listener or
 * building animation here. ExitBehavior requeues the case if it is still under construction and
 * removes the single tip.
 */
using UnityEngine;

public class SCBuildingFrontCaseBehavior : BaseStoreClerkBehavior {
    StoreFrontCaseItemUI occupyCase;
    float buildingSp;

    public SCBuildingFrontCaseBehavior()
    {
        type = StoreClerkBehaviorType.buildingFrontCase;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        if (msm.buildingFrontCaseList.Count > 0)
        {
            occupyCase = msm.buildingFrontCaseList[0];
            msm.buildingFrontCaseList.Remove(occupyCase);

            // Only the layer is checked, because MoveToCaseLayerCallBack always moves the clerk to
            // floor 0, layer 0.
            if (clerkEty.layerIndex != 0) {
                MoveToBackstage(MoveToCaseLayerCallBack);
            } else {
                MoveToCaseLayerCallBack();
            }

            buildingSp = ClerkFormulaUtility.StoreClerkBuildingSpeed(clerkEty.data);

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
            if (occupyCase.sfcEtyDA.HasCase() && occupyCase.sfcEtyDA.IsBuilding)
            {
                BaseSingle<MyStoreManager>.GetInstance().buildingFrontCaseList.Add(occupyCase);
            }

            occupyCase = null;
        }



        if (tips1 != null)
        {
            Object.Destroy(tips1.gameObject);
            tips1 = null;
        }


        base.ExitBehavior();
    }


    void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(0, 0);
        // The clerk stops 20 units to the right of the front case item's anchored x.
        float px = occupyCase.sfcEtyDA.itemUI.transfrom.anchoredPosition.x + 20;

        MoveToPos(px, MoveToCaseCallBack);
    }

    RectTransform tips1;
    void MoveToCaseCallBack()
    {
        fun = BuildingCase;

        GameEntityTalkUtility.ShowClerk_Shelf_Carry_Building_Talk(clerkEty);

        tips1 = StoreEntityTipsUI.GetTipEntity("TipsFix");
        tips1.SetParent(occupyCase.transfrom);
        tips1.anchoredPosition = new Vector2(-64, -17);
        tips1.localScale = Vector3.one;
        // Moved under storeLayer with worldPositionStays set to true, so the tip keeps the
        // position set relative to the case.
        tips1.SetParent(clerkEty.mgr.storeUI.storeLayer, true);

        buildingT = 0;
    }

    float buildingT = 0;
    void BuildingCase()
    {
        // Completes when the case reports construction finished; progress per frame is deltaTime ×
        // buildingSp.
        if (occupyCase.BuildingCase(Time.deltaTime * buildingSp))
        {
            clerkEty.AddSubExp(ClerkFormulaUtility.ClerkBuildingCaseAddExp());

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
            // Every five or so seconds, a waiting paying visitor plus a free counter ends building
            // early through ClerkFree.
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
