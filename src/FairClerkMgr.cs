/*
 * Builds a FairStoreEntity for every fair store and one clerk entity for each of its clerks,
 * places them in the counter layer in wait, updates them every frame and tears them down at
 * closing.
 */
using System.Collections.Generic;

//展会上各家店的店员：开展时站在自家柜台层，空闲等待派活
public class FairClerkMgr
{
    public FairStoreUI storeUI;
    private List<FairClerkEntity> clerkList = new List<FairClerkEntity>();

    public FairClerkMgr(FairStoreUI _storeUI)
    {
        storeUI = _storeUI;
    }

    public void InitFairData()
    {
        foreach (FairStoreEntityData fsDA in BaseSingle<FairManager>.GetInstance().storeList)
        {
            FairStoreEntity storeEty = new FairStoreEntity(fsDA, this);
            foreach (ClerkData cDA in fsDA.clerkList)
            {
                FairClerkEntity clerkEty = new FairClerkEntity(cDA, storeEty);
                clerkEty.ChangeLayer(fsDA.storeIndex, 1);
                clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
                clerkList.Add(clerkEty);
            }
        }
    }

    public void CleanFairData()
    {
        foreach (FairClerkEntity clerkEty in clerkList)
            clerkEty.CleanUp();
        clerkList.Clear();
    }

    public void Update()
    {
        foreach (FairClerkEntity clerkEty in clerkList)
            clerkEty.Update();
    }

    //单数店用后三个箱子位置
    public float GetStoreBoxPos(int storeIndex, int boxIndex)
    {
        // Store 3, box 1 reads key 4 and gets x -200; store 2, box 1 reads key 1 and gets x 200.
        return storeUI.casePropsPosXDic[storeIndex % 2 == 1 ? boxIndex + 3 : boxIndex];
    }
}
