namespace Console.Panels
{
    /// <summary>Date order of the time stamps MessagesPanel shows.</summary>
    public enum TimeStampFormatType
    {
        MonthDayYear,
        YearMonthDay
    }
}
