namespace FendaVia.Renrivan
{
    /// <summary>
    /// Provides visitor type interface for recurring periods. The return type is irrelevant and can be whatever the
    /// implementation wishes.
    /// </summary>
    public interface IRecurringPeriodVisitor<out TResult>
    {
        TResult Visit(SecondRecurringPeriod recurringPeriod);
        TResult Visit(MinuteRecurringPeriod recurringPeriod);
        TResult Visit(HourRecurringPeriod recurringPeriod);
        TResult Visit(DailyRecurringPeriod recurringPeriod);
        TResult Visit(WeeklyRecurringPeriod recurringPeriod);
        TResult Visit(MonthlyRecurringPeriod recurringPeriod);
        TResult Visit(YearlyRecurringPeriod recurringPeriod);
    }
}
