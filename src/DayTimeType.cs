/// <summary>
/// Lists four phases of the day in order, with int values 0 to 3.
/// </summary>
public enum DayTimeType
{
    dawn,
    dayTime,
    dusk,
    night,
}
