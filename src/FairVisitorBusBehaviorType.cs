//游客巴士行为类型
public enum FairVisitorBusBehaviorType
{
    /// <summary>
    /// The only value, and so also the default.
    /// </summary>
    visitorBus
}
