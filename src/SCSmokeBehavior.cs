/*
 * Smoke, set as the fun callback, sums Time.deltaTime from zero on each entry and frees the clerk
 * after CLERK_SMOKE_TIME, with no other effect.
 */
using UnityEngine;

//抽根烟：歇一会儿再找工作
public class SCSmokeBehavior : BaseStoreClerkBehavior
{
    float smokeTime;

    public SCSmokeBehavior()
    {
        type = StoreClerkBehaviorType.smoke;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        smokeTime = 0;
        fun = Smoke;
    }

    void Smoke()
    {
        smokeTime += Time.deltaTime;
        if (smokeTime >= GameConst.CLERK_SMOKE_TIME)
            ClerkFree();
    }
}
