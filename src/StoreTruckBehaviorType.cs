//卡车行为类型，wait为默认值（等待卸货的卡车用基础行为）
public enum StoreTruckBehaviorType
{
    wait,
    /// <summary>
    /// Members take the values 0 to 3 in the order listed.
    /// </summary>
    come,
    leave,
    stocking
}
