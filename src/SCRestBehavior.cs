/*
 * Rest, set as the behavior's fun callback, adds Unity's Time.deltaTime, not the GameManager
 * clock, starting from zero on each entry. Once CLERK_REST_TIME passes, it refills hp to
 * CLERK_MAX_HP and frees the clerk.
 */
using UnityEngine;

//在后台休息，体力恢复满后重新工作
public class SCRestBehavior : BaseStoreClerkBehavior
{
    float restTime;

    public SCRestBehavior()
    {
        type = StoreClerkBehaviorType.rest;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        restTime = 0;
        fun = Rest;
    }

    void Rest()
    {
        restTime += Time.deltaTime;
        if (restTime >= GameConst.CLERK_REST_TIME)
        {
            clerkEty.data.hp = GameConst.CLERK_MAX_HP;
            ClerkFree();
        }
    }
}
