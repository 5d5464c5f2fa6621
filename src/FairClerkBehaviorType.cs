//展会店员行为类型，wait为默认值
public enum FairClerkBehaviorType
{
    /// <summary>
    /// Listed first, so it has value 0: a field not yet set holds wait.
    /// </summary>
    wait,
    payment,
    shelves,
    fixBox,
    robGuest,
    destructionBox,
    dizzy,
    defense
}
