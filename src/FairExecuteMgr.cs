/*
 * Runs one store's work dispatch and keeps the books on attacks against it. The constructor sets
 * the first attack time and subscribes to the fair's defence and repair events, and CleanUp must
 * remove the same handlers. These events arrive for every store, so each handler filters for its
 * own store. The handlers fill the two lists here and the store's fix list, which ClerkFree reads
 * whenever a clerk becomes free.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a store's free clerks their work: defend what is under attack, the counter when visitors
/// queue and nobody is there, repair destroyed boxes, open boxes; a store whose attack time has
/// come, ours too, sends the clerk against the other store with the most sales. It also applies
/// the results of the attacks on this store.
/// </summary>
public class FairExecuteMgr
{
    public List<BaseVO> waitToDefenseList = new List<BaseVO>();//被攻击、还没人去防守的货箱或本店门前
    public List<BaseVO> underAttackList = new List<BaseVO>();//正被攻击的货箱或本店门前
    private FairStoreEntityData data;
    private int attackTime;//下次进攻的游戏时间

    public FairExecuteMgr(FairStoreEntityData _data)
    {
        data = _data;
        // Store 0 first attacks one interval after opening and store 2 after three (3 × 3600 =
        // 10800 game seconds), so the first attacks are staggered by store.
        attackTime = BaseSingle<GameManager>.GetInstance().GamePassTime + GameConst.FAIR_ATTACK_INTERVAL * (data.storeIndex + 1);
        EventManager eventMgr = BaseSingle<EventManager>.GetInstance();
        eventMgr.AddListener("FAIR_DEFENSE_BOX", OnDefenseHandle);
        eventMgr.AddListener("FAIR_DEFENSE_ROBGUEST", OnDefenseHandle);
        eventMgr.AddListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseResultHandle);
        eventMgr.AddListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseResultHandle);
        eventMgr.AddListener("FAIR_FIX_BOX_RESULT", OnFixBoxResultHandle);
    }

    //闭展时不再收听
    public void CleanUp()
    {
        EventManager eventMgr = BaseSingle<EventManager>.GetInstance();
        eventMgr.RemoveListener("FAIR_DEFENSE_BOX", OnDefenseHandle);
        eventMgr.RemoveListener("FAIR_DEFENSE_ROBGUEST", OnDefenseHandle);
        eventMgr.RemoveListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseResultHandle);
        eventMgr.RemoveListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseResultHandle);
        eventMgr.RemoveListener("FAIR_FIX_BOX_RESULT", OnFixBoxResultHandle);
    }

    public void ClerkFree(FairClerkEntity clerkEty)
    {
        // Each free clerk gets exactly one task. If no check applies and Attack returns false, the
        // clerk falls back to wait, which ChangeBehavior ignores if the clerk is already waiting.
        if (waitToDefenseList.Count > 0)
            clerkEty.ChangeBehavior(FairClerkBehaviorType.defense);
        else if (data.waitToPaymentVisitorList.Count > 0 && data.CounterClerk == null)
            clerkEty.ChangeBehavior(FairClerkBehaviorType.payment);
        else if (data.waitToFixBoxList.Count > 0)
            clerkEty.ChangeBehavior(FairClerkBehaviorType.fixBox);
        else if (data.emptyCasePropsList.Count > 0)
            clerkEty.ChangeBehavior(FairClerkBehaviorType.shelves);
        else if (!Attack(clerkEty))
            clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
    }

    //结帐台的店员离开了
    public void ReleaseCounter()
    {
        data.hasWorkCounter = false;
        data.CounterClerk = null;
    }

    //每家店（包括我们）进攻销量最高的另一家（同销量取序号小的）：口才高于搬运的去门前抢客，否则破坏一个在卖、没被占的货箱，没有就下次再去
    private bool Attack(FairClerkEntity clerkEty)
    {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        // Before the attack time, every free clerk of this store skips attacking.
        if (gameMgr.GamePassTime < attackTime)
            return false;
        FairManager fairMgr = BaseSingle<FairManager>.GetInstance();
        FairStoreEntityData target = null;
        // The strict > keeps the earliest store on a tie: with stores 1, 2 and 3 at sales 5, 8 and
        // 8, store 2 is picked.
        foreach (FairStoreEntityData fsDA in fairMgr.storeList)
        {
            if (fsDA != data && (target == null || fsDA.sellCount > target.sellCount))
                target = fsDA;
        }
        ClerkData cDA = clerkEty.data;
        // A tie between eloquence and carry goes to the box attack: eloq 3 against carry 3
        // destroys a box.
        if (cDA.eloq + cDA.addEloq > cDA.carry + cDA.addCarry)
        {
            data.waitToRobGuestList.Add(target);
            clerkEty.ChangeBehavior(FairClerkBehaviorType.robGuest);
        }
        else
        {
            FairStoreBoxEntityData box = null;
            // Scans the target's boxes 0 to 2 and keeps the first one that is on sale and not
            // already being destroyed; a missing key gives null and the scan goes on.
            for (int i = 0; i < 3 && box == null; i++)
            {
                box = fairMgr.GetFairCaseBoxData(target.storeIndex + "," + i);
                if (box != null && (!box.IsActivity || box.isDestroy))
                    box = null;
            }
            // With no box it returns false without moving attackTime, so the next free clerk tries
            // again.
            if (box == null)
                return false;
            data.waitToDestructionBoxList.Add(box);
            clerkEty.ChangeBehavior(FairClerkBehaviorType.destructionBox);
        }
        // Only an attack that started pushes the next one a full interval from now.
        attackTime = gameMgr.GamePassTime + GameConst.FAIR_ATTACK_INTERVAL;
        return true;
    }

    //本店的货箱或门前被攻击，等空闲店员去防守
    private void OnDefenseHandle(EventData e)
    {
        // Every store's dispatcher receives these events, so those for other stores are ignored
        // here.
        if (e.GetParameter<FairStoreEntityData>("fsDA") != data)
            return;
        // A box attack queues the box itself; a rob-guest attack queues this store's data as the
        // target.
        BaseVO target = e.type == "FAIR_DEFENSE_BOX" ? e.GetParameter<FairStoreBoxEntityData>("fsbDA") : (BaseVO)data;
        underAttackList.Add(target);
        waitToDefenseList.Add(target);
    }

    //攻击结束；货箱被破坏就不能卖了，等着修
    private void OnDefenseResultHandle(EventData e)
    {
        FairStoreBoxEntityData fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
        BaseVO target = fsbDA != null ? fsbDA : (BaseVO)e.GetParameter<FairStoreEntityData>("fsDA");
        // Remove returns false when this store never recorded the target, which drops results
        // meant for other stores and any repeated result.
        if (!underAttackList.Remove(target))
            return;
        waitToDefenseList.Remove(target);
        // Only a failed box defence breaks the box; a rob-guest result just clears the lists.
        if (fsbDA != null && e.GetParameter<ResultType>("res") == ResultType.Fail)
        {
            fsbDA.isIntact = false;
            fsbDA.itemUI.img_case.sprite = Resources.Load<Sprite>("Image/Fair/case_broken");
            data.waitToFixBoxList.Add(fsbDA);
        }
    }

    private void OnFixBoxResultHandle(EventData e)
    {
        FairStoreBoxEntityData fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
        // Results for other stores' boxes are ignored; only isIntact is restored here.
        if (fsbDA.storeIndex == data.storeIndex)
            fsbDA.isIntact = true;
    }
}
