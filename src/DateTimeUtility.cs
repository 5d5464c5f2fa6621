public static class DateTimeUtility
{
    /// <summary>
    /// Part of the day of the game clock: dawn 5:00-7:00, day 7:00-17:00, dusk 17:00-20:00,
    /// night 20:00-5:00.
    /// </summary>
    public static DayTimeType FormatMorningEvening(int gamePassTime)
    {
        int hour = gamePassTime % GameConst.DAY_SECONDS / 3600;
        if (hour >= 5 && hour < 7)
            return DayTimeType.dawn;
        if (hour >= 7 && hour < 17)
            return DayTimeType.dayTime;
        if (hour >= 17 && hour < 20)
            return DayTimeType.dusk;
        return DayTimeType.night;
    }
}
