//顾客行为类型，wait为默认值
public enum StoreVisitorBehaviorType
{
    /// <summary>
    /// Members are numbered 0 to 7 in the order listed, starting from wait.
    /// </summary>
    wait,
    payment,
    shopping,
    leave,
    passStore,
    visitCase,
    findNeed,
    quest
}
