//展会游客行为类型：下车、购物、结账、离开
public enum FairVisitorBehaviorType
{
    /// <summary>
    /// As the first value, this is the default of the type.
    /// </summary>
    getDown,
    shopping,
    payment,
    leave
}
