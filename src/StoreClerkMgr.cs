/*
 * Clerks are created in StartStore from GameManager's clerk dictionary. One more is created on
 * every GET_NEW_CLERK event, whose clerkDA parameter holds the ClerkData. Each new clerk is placed
 * at the store front, set to wait and reported free to the StoreClerkExecuteMgr. Update then runs
 * that manager before each clerk's own Update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clerks in the store: one entity per hired clerk, placed on the layers like the visitors
/// (0 the front of the store, 1-5 the rows of a floor, 6 the street).
/// </summary>
public class StoreClerkMgr
{
    public StorefrontUI storeUI;
    public StoreClerkExecuteMgr executeMgr;
    private List<StoreClerkEntity> clerkList;

    public StoreClerkMgr(StorefrontUI _storeUI)
    {
        storeUI = _storeUI;
        executeMgr = new StoreClerkExecuteMgr();
        clerkList = new List<StoreClerkEntity>();
    }

    public void StartStore()
    {
        foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().GetClerkDic().Values)
            AddClerk(cDA);
        BaseSingle<EventManager>.GetInstance().AddListener("GET_NEW_CLERK", OnGetNewClerkHandle);
    }

    public void Update()
    {
        executeMgr.Update();
        foreach (StoreClerkEntity clerkEty in clerkList)
            clerkEty.Update();
    }

    private void OnGetNewClerkHandle(EventData e)
    {
        AddClerk(e.GetParameter<ClerkData>("clerkDA"));
    }

    //新店员站在门前，空闲等待工作
    private void AddClerk(ClerkData cDA)
    {
        StoreClerkEntity clerkEty = new StoreClerkEntity(cDA, this);
        // x is set before the clerk is added: 380 minus 80 for each earlier clerk, so the third
        // clerk stands at 220.
        clerkEty.transform.anchoredPosition = new Vector2(380 - clerkList.Count * 80, 0);
        clerkList.Add(clerkEty);
        SetClerkLayer(clerkEty, 0, 0);
        clerkEty.ChangeBehavior(StoreClerkBehaviorType.wait);
        executeMgr.ClerkFree(clerkEty);
    }

    public void SetClerkLayer(StoreClerkEntity clerkEty, int floor, int layer)
    {
        Vector2 pos = clerkEty.transform.anchoredPosition;
        // SetParent with false keeps the local values. Layers 1-5 need floorDic to hold the floor,
        // or the lookup throws KeyNotFoundException.
        if (layer == 0)
            clerkEty.transform.SetParent(storeUI.storeLayer, false);
        else if (layer == 6)
            clerkEty.transform.SetParent(storeUI.streetLayer, false);
        else
            clerkEty.transform.SetParent(storeUI.floorDic[floor], false);
        // Only y changes: the street is fixed at -32, and layers 0-5 read STORE_LAYER_POS_Y.
        pos.y = layer == 6 ? -32 : GameConst.STORE_LAYER_POS_Y[layer];
        clerkEty.transform.anchoredPosition = pos;
        clerkEty.layerIndex = layer;
        clerkEty.floorIndex = floor;
    }
}
