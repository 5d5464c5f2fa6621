/*
 * Behavior of type wait; it only sets its type.
 */
using UnityEngine;

public class SVWaitBehavior : BaseStoreVisitorBehavior
{
    public SVWaitBehavior()
    {
        type = StoreVisitorBehaviorType.wait;
    }
}
