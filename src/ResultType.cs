//攻防结果，从防守方看：Fail为攻击得手
public enum ResultType
{
    /// <summary>
    /// This is the first member, so a ResultType field defaults to Success.
    /// </summary>
    Success,
    Fail
}
