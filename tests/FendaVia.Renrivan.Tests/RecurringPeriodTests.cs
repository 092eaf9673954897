/*
 * Checks recurring schedule types against concrete UTC instants: each period gives the next
 * trigger strictly after a reference and the previous one strictly before it, worked out in a
 * given time zone. Cases cover alignment within minutes, hours, weeks, months and years, month
 * ends and leap years, the Paris and Dublin daylight saving changes, constructor range checks,
 * display text, display-name lookup and visitor dispatch. A second class covers time services, a
 * state-change waiter and a periodic calendar sequence.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.Serialization;
using FendaVia.Renrivan;
using Xunit;

namespace FendaVia.Renrivan.Tests;

public class RecurringPeriodTests
{
    /// <summary>
    /// The traces below assume Paris at UTC+1 in winter and UTC+2 in summer.
    /// </summary>
    private static readonly TimeZoneInfo Paris = TimeZoneInfo.FindSystemTimeZoneById("Europe/Paris");

    private static DateTime Utc(int year, int month, int day, int hour = 0, int minute = 0, int second = 0) =>
        new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);

    /// <summary>
    /// Checks both directions from one reference: next must be UTC-kind and strictly later,
    /// previous strictly earlier.
    /// </summary>
    private static void AssertTriggers(RecurringPeriod period, DateTime reference, TimeZoneInfo zone, DateTime next, DateTime previous)
    {
        var actualNext = period.GetNext(reference, zone);
        var actualPrevious = period.GetPrevious(reference, zone);
        Assert.Equal(next, actualNext);
        Assert.Equal(DateTimeKind.Utc, actualNext.Kind);
        Assert.Equal(previous, actualPrevious);
        Assert.True(actualNext > reference && actualPrevious < reference);
    }

    [Fact]
    public void EachPeriodGivesItsNextAndPreviousTrigger()
    {
        // Fifteen-second triggers fall on :00, :15, :30 and :45, so 10:00:07 lies between 10:00:00
        // and 10:00:15.
        AssertTriggers(new SecondRecurringPeriod(SecondRecurringPeriodValue.Fifteen), Utc(2024, 1, 1, 10, 0, 7), TimeZoneInfo.Utc, Utc(2024, 1, 1, 10, 0, 15), Utc(2024, 1, 1, 10));
        // A reference on a boundary is excluded both ways: from 10:00:15 the triggers are 10:00:30
        // and 10:00:00.
        AssertTriggers(new SecondRecurringPeriod(SecondRecurringPeriodValue.Fifteen), Utc(2024, 1, 1, 10, 0, 15), TimeZoneInfo.Utc, Utc(2024, 1, 1, 10, 0, 30), Utc(2024, 1, 1, 10));
        // The offset of 30 is in seconds: quarter-hour boundaries shifted by 30 s put 10:07
        // between 10:00:30 and 10:15:30.
        AssertTriggers(new MinuteRecurringPeriod(MinuteRecurringPeriodValue.Fifteen, 30), Utc(2024, 1, 1, 10, 7), TimeZoneInfo.Utc, Utc(2024, 1, 1, 10, 15, 30), Utc(2024, 1, 1, 10, 0, 30));
        // Slots are aligned in local time: 08:00 UTC is 09:00 in Paris, and six-hour slots offset
        // by 1:30 fall at 07:30 and 13:30 local, which are 06:30 and 12:30 UTC.
        AssertTriggers(new HourRecurringPeriod(HourRecurringPeriodValue.Six, new TimeSpan(1, 30, 0)), Utc(2024, 1, 1, 8), Paris, Utc(2024, 1, 1, 12, 30), Utc(2024, 1, 1, 6, 30));
        // 06:00 local in January is 05:00 UTC, and 09:00 local is already past that day's trigger.
        AssertTriggers(new DailyRecurringPeriod(TimeSpan.FromHours(6)), Utc(2024, 1, 1, 8), Paris, Utc(2024, 1, 2, 5), Utc(2024, 1, 1, 5));
        // 3 January 2024 is a Wednesday, so the neighbouring Fridays are 5 January and 29
        // December.
        AssertTriggers(new WeeklyRecurringPeriod(WeeklyRecurringPeriodValue.One, WeeklyDayOffset.Friday, TimeSpan.FromHours(8)), Utc(2024, 1, 3, 12), TimeZoneInfo.Utc, Utc(2024, 1, 5, 8), Utc(2023, 12, 29, 8));
        // Three-month periods land on January, April, July and October, so from 20 May the
        // triggers are 15 April and 15 July.
        AssertTriggers(new MonthlyRecurringPeriod(MonthlyRecurringPeriodValue.Three, RecurringPeriodDayOffset.Fifteen, TimeSpan.FromHours(6)), Utc(2024, 5, 20), TimeZoneInfo.Utc, Utc(2024, 7, 15, 6), Utc(2024, 4, 15, 6));
        // LastDay follows month length: 29 February in leap year 2024, then 31 March.
        AssertTriggers(new MonthlyRecurringPeriod(MonthlyRecurringPeriodValue.One, RecurringPeriodDayOffset.LastDay, TimeSpan.Zero), Utc(2024, 3, 5), TimeZoneInfo.Utc, Utc(2024, 3, 31), Utc(2024, 2, 29));
        // The last day of February is the 29th in 2024 and the 28th in 2025.
        AssertTriggers(new YearlyRecurringPeriod(Month.February, RecurringPeriodDayOffset.LastDay, TimeSpan.FromHours(12)), Utc(2024, 3, 1), TimeZoneInfo.Utc, Utc(2025, 2, 28, 12), Utc(2024, 2, 29, 12));
        // A reference later on the trigger day still gets that day's midnight as previous.
        AssertTriggers(new MonthlyRecurringPeriod(MonthlyRecurringPeriodValue.One, RecurringPeriodDayOffset.LastDay, TimeSpan.Zero), Utc(2024, 2, 29, 12), TimeZoneInfo.Utc, Utc(2024, 3, 31), Utc(2024, 2, 29));
        AssertTriggers(new MonthlyRecurringPeriod(MonthlyRecurringPeriodValue.One, RecurringPeriodDayOffset.LastDay, TimeSpan.Zero), Utc(2024, 4, 5), TimeZoneInfo.Utc, Utc(2024, 4, 30), Utc(2024, 3, 31));
    }

    [Fact]
    public void TriggersStayOnTheRightSideOfDaylightSavingChanges()
    {
        // 2024-03-31: 02:00 local does not exist in Paris; 2:30 moves forward to 03:30 (next) or back to 01:30 (previous).
        var daily = new DailyRecurringPeriod(new TimeSpan(2, 30, 0));
        // 23:00 UTC on 30 March is local midnight; the 03:30 summer-time replacement is 01:30 UTC,
        // and the previous trigger from 07:00 local, 01:30 winter time, is 00:30 UTC.
        Assert.Equal(Utc(2024, 3, 31, 1, 30), daily.GetNext(Utc(2024, 3, 30, 23), Paris));
        Assert.Equal(Utc(2024, 3, 31, 0, 30), daily.GetPrevious(Utc(2024, 3, 31, 5), Paris));
        // From 01:30 local the next hourly trigger is 03:00 summer time, 01:00 UTC, since 02:00
        // never occurs.
        AssertTriggers(new HourRecurringPeriod(HourRecurringPeriodValue.One), Utc(2024, 3, 31, 0, 30), Paris, Utc(2024, 3, 31, 1), Utc(2024, 3, 31, 0));

        // 2024-10-27: 02:00 to 03:00 local occurs twice; next takes the second occurrence, previous the first.
        var halfHour = new MinuteRecurringPeriod(MinuteRecurringPeriodValue.Thirty);
        // 00:10 UTC is 02:10 in the first pass; next takes 02:30 in the second pass at 01:30 UTC,
        // skipping 00:30 and 01:00 UTC, while previous takes 02:00 in the first pass, 00:00 UTC.
        AssertTriggers(halfHour, Utc(2024, 10, 27, 0, 10), Paris, Utc(2024, 10, 27, 1, 30), Utc(2024, 10, 27, 0));
        // From 01:40 UTC, 02:40 in the second pass, previous maps 02:30 to the first pass at 00:30
        // UTC, and next is 03:00 local, 02:00 UTC.
        AssertTriggers(halfHour, Utc(2024, 10, 27, 1, 40), Paris, Utc(2024, 10, 27, 2), Utc(2024, 10, 27, 0, 30));

        // Europe/Dublin, whose summer time is its standard time: 01:00 local is skipped on 2024-03-31, 01:00 to 02:00 occurs twice on 2024-10-27.
        var dublin = TimeZoneInfo.FindSystemTimeZoneById("Europe/Dublin");
        // Dublin moves from UTC+0 to UTC+1 at 01:00 UTC, so the hourly trigger after 00:30 lands
        // on 02:00 local, 01:00 UTC.
        AssertTriggers(new HourRecurringPeriod(HourRecurringPeriodValue.One), Utc(2024, 3, 31, 0, 30), dublin, Utc(2024, 3, 31, 1), Utc(2024, 3, 31, 0));
        // 01:10 UTC is 01:10 in the second pass; next stays in that pass at 01:30 UTC, and
        // previous 01:00 local is the first pass, 00:00 UTC.
        AssertTriggers(halfHour, Utc(2024, 10, 27, 1, 10), dublin, Utc(2024, 10, 27, 1, 30), Utc(2024, 10, 27, 0));
        // The flag picks the occurrence of an ambiguous local time: true gives the later one,
        // false the earlier one.
        Assert.Equal(Utc(2024, 10, 27, 1, 30), new DateTime(2024, 10, 27, 1, 30, 0).ConvertTimeToUtcWithDaylightSavings(dublin, true));
        Assert.Equal(Utc(2024, 10, 27, 0, 30), new DateTime(2024, 10, 27, 1, 30, 0).ConvertTimeToUtcWithDaylightSavings(dublin, false));
        var service = new TimeService(dublin);
        // Converting to local and back keeps the instant even though 01:30 local is ambiguous that
        // night.
        Assert.Equal(Utc(2024, 10, 27, 1, 30), service.ConvertTimeToUtc(service.ConvertTimeToLocal(Utc(2024, 10, 27, 1, 30))));
    }

    [Fact]
    public void ConstructorsRejectOutOfRangeOffsets()
    {
        // Offsets must stay below the period: 900 seconds equals the fifteen-minute period and is
        // refused, as are negatives, six hours for six-hour slots and a full day for daily and
        // weekly times.
        Assert.Throws<ArgumentOutOfRangeException>(() => new MinuteRecurringPeriod(MinuteRecurringPeriodValue.Fifteen, 900));
        Assert.Throws<ArgumentOutOfRangeException>(() => new MinuteRecurringPeriod(MinuteRecurringPeriodValue.Fifteen, -1));
        Assert.Throws<ArgumentOutOfRangeException>(() => new HourRecurringPeriod(HourRecurringPeriodValue.Six, TimeSpan.FromHours(6)));
        Assert.Throws<ArgumentOutOfRangeException>(() => new DailyRecurringPeriod(TimeSpan.FromDays(1)));
        Assert.Throws<ArgumentOutOfRangeException>(() => new WeeklyRecurringPeriod(WeeklyRecurringPeriodValue.One, WeeklyDayOffset.Monday, TimeSpan.FromDays(1)));
        // An enum value with no defined member is rejected.
        Assert.Throws<InvalidEnumArgumentException>(() => new SecondRecurringPeriod((SecondRecurringPeriodValue)7));
        // A Local-kind reference is refused; the other tests pass UTC-kind references.
        Assert.Throws<ArgumentException>(() => new SecondRecurringPeriod(SecondRecurringPeriodValue.One).GetNext(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Local), Paris));
    }

    [Fact]
    public void DisplayNamesInTheNeutralCulture()
    {
        var saved = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
        try
        {
            // Both cultures are invariant so the texts come from the neutral resources and numbers
            // format the same on every machine.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            Assert.Equal("Every 15 seconds", new SecondRecurringPeriod(SecondRecurringPeriodValue.Fifteen).ToString());
            Assert.Equal("Every 02h 30m 00s", (string)new DailyRecurringPeriod(new TimeSpan(2, 30, 0)).DisplayName);
            Assert.Equal("Every 6 hours 01m 30s", new HourRecurringPeriod(HourRecurringPeriodValue.Six, new TimeSpan(1, 30, 0)).ToString());
            Assert.Equal("On days 1 Fri", new WeeklyRecurringPeriod(WeeklyRecurringPeriodValue.One, WeeklyDayOffset.Friday, TimeSpan.Zero).ToString());
            Assert.Equal("On days Feb of Last in 12", new YearlyRecurringPeriod(Month.February, RecurringPeriodDayOffset.LastDay, TimeSpan.FromHours(12)).ToString());
            Assert.Equal("Fri", WeeklyDayOffset.Friday.GetDisplayValue().Value);
            // GetDisplayValue uses a Display name when present and falls back to the member name.
            Assert.Equal("Shown", Labelled.Displayed.GetDisplayValue().Value);
            Assert.Equal("Plain", Labelled.Plain.GetDisplayValue().Value);
        }
        finally
        {
            (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = saved;
        }
    }

    private enum Labelled
    {
        [Display(Name = "Shown")]
        Displayed,
        Plain,
    }

    private sealed class Annotated
    {
        [LocalizableDisplayName(typeof(CommonResources), nameof(CommonResources.NoElements))]
        public string Localized { get; set; }

        /// <summary>
        /// The resource name doesn't exist, so the lookup ends up using DisplayName for this
        /// property.
        /// </summary>
        [LocalizableDisplayName(typeof(CommonResources), "Missing")]
        [DisplayName("Named")]
        public string Named { get; set; }

        [DataMember(Name = "member")]
        public string Member { get; set; }

        public string None { get; set; }
    }

    [Fact]
    public void AttributeHelperFindsTheDisplayName()
    {
        // The lookup order seen here is a localizable resource, then DisplayName, then the
        // DataMember name, then the property name itself.
        Assert.Equal("The sequence contains no elements", AttributeHelper.GetDisplayName<Annotated>(a => a.Localized).GetValue(CultureInfo.InvariantCulture));
        Assert.Equal("Named", AttributeHelper.GetDisplayName<Annotated>(a => a.Named).Value);
        Assert.Equal("member", AttributeHelper.GetDisplayName<Annotated>(a => a.Member).Value);
        Assert.Equal("None", AttributeHelper.GetDisplayName<Annotated>(a => a.None).Value);
        // This overload reads the display name of the type itself.
        Assert.Equal("X", AttributeHelper.GetDisplayName(typeof(HourRecurringPeriodValue)).GetValue(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Returns a fixed name per overload so the test can see which Visit each period's Accept
    /// calls.
    /// </summary>
    private sealed class NameVisitor : IRecurringPeriodVisitor<string>
    {
        public string Visit(SecondRecurringPeriod recurringPeriod) => "second";
        public string Visit(MinuteRecurringPeriod recurringPeriod) => "minute";
        public string Visit(HourRecurringPeriod recurringPeriod) => "hour";
        public string Visit(DailyRecurringPeriod recurringPeriod) => "daily";
        public string Visit(WeeklyRecurringPeriod recurringPeriod) => "weekly";
        public string Visit(MonthlyRecurringPeriod recurringPeriod) => "monthly";
        public string Visit(YearlyRecurringPeriod recurringPeriod) => "yearly";
    }

    [Fact]
    public void AcceptDispatchesToTheMatchingVisit()
    {
        var periods = new RecurringPeriod[]
        {
            new SecondRecurringPeriod(SecondRecurringPeriodValue.One),
            new MinuteRecurringPeriod(MinuteRecurringPeriodValue.One),
            new HourRecurringPeriod(HourRecurringPeriodValue.One),
            new DailyRecurringPeriod(),
            new WeeklyRecurringPeriod(WeeklyRecurringPeriodValue.One, WeeklyDayOffset.Monday, TimeSpan.Zero),
            new MonthlyRecurringPeriod(MonthlyRecurringPeriodValue.One, RecurringPeriodDayOffset.One, TimeSpan.Zero),
            new YearlyRecurringPeriod(Month.January, RecurringPeriodDayOffset.One, TimeSpan.Zero),
        };
        // Each subclass must reach its own overload, in array order.
        Assert.Equal(new[] { "second", "minute", "hour", "daily", "weekly", "monthly", "yearly" }, periods.Select(p => p.Accept(new NameVisitor())));
    }
}

public class TimeServiceTests
{
    private static readonly TimeZoneInfo Paris = TimeZoneInfo.FindSystemTimeZoneById("Europe/Paris");

    /// <summary>
    /// A clock returning whatever Now holds, so tests move time by hand; the zone defaults to
    /// Paris.
    /// </summary>
    private sealed class FixedTimeService : ITimeService
    {
        public DateTime Now { get; set; }
        public TimeZoneInfo TimeZone { get; set; } = Paris;
        public DateTime GetCurrentUtcTime() => this.Now;
    }

    [Fact]
    public void TimeServicesGiveZonesAndLocalTimes()
    {
        // TimeService takes its zone from a site or directly and defaults to UTC; the machine
        // service uses the local zone yet reports UTC-kind times.
        Assert.Same(Paris, new TimeService(new SiteApplication(1, "site", Paris)).TimeZone);
        Assert.Same(Paris, new TimeService(Paris).TimeZone);
        Assert.Equal(TimeZoneInfo.Utc, new TimeService().TimeZone);
        Assert.Equal(TimeZoneInfo.Local, new MachineTimeService().TimeZone);
        Assert.Equal(DateTimeKind.Utc, new MachineTimeService().GetCurrentUtcTime().Kind);

        // The local and seconds methods aren't defined on FixedTimeService, so they come from the
        // ITimeService side; 10:00:00.500 UTC in July is 12:00:00.500 in Paris, and the seconds
        // variants drop the 500 ms.
        var service = new FixedTimeService { Now = new DateTime(2024, 7, 1, 10, 0, 0, 500, DateTimeKind.Utc) };
        Assert.Equal(new DateTime(2024, 7, 1, 12, 0, 0, 500), service.GetCurrentLocalTime());
        Assert.Equal(DateTimeKind.Local, service.GetCurrentLocalTime().Kind);
        Assert.Equal(new DateTime(2024, 7, 1, 12, 0, 0), service.GetCurrentLocalTimeInSeconds());
        Assert.Equal(new DateTime(2024, 7, 1, 10, 0, 0, DateTimeKind.Utc), service.GetCurrentUtcTimeInSeconds());

        var utc = new DateTime(2024, 10, 27, 1, 30, 0, DateTimeKind.Utc);
        // 01:30 UTC on 27 October is 02:30 in the repeated local hour, and the round trip still
        // returns the same instant.
        Assert.Equal(utc, service.ConvertTimeToUtc(service.ConvertTimeToLocal(utc)));
        // Each conversion refuses input already of its target kind.
        Assert.Throws<ArgumentException>(() => service.ConvertTimeToUtc(utc));
        Assert.Throws<ArgumentException>(() => service.ConvertTimeToLocal(new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Local)));
    }

    [Fact]
    public async Task DelayUntilReturnsForPastTimesAndHonoursCancellation()
    {
        var service = new TimeService();
        // A past target completes without waiting.
        Assert.True(service.DelayUntilAsync(DateTime.UtcNow.AddMinutes(-1)).IsCompleted);
        using var cancellation = new CancellationTokenSource(TimeSpan.FromMilliseconds(50));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => service.DelayUntilAsync(DateTime.UtcNow.AddHours(1), cancellation.Token));
        await service.DelayUntilAsync(DateTime.UtcNow.AddMilliseconds(50), default, TimeSpan.FromMilliseconds(10));
    }

    [Fact]
    public void StateChangeWaitersAreReleasedOrTimeOut()
    {
        var service = new FixedTimeService { Now = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc) };
        var manager = new StateChangeNotificationManager(service);
        // A minimum date is older than any state, so the first call returns the current clock
        // value at once.
        var first = manager.WaitChanges(DateTime.MinValue, TimeSpan.FromSeconds(5));
        Assert.Equal(service.Now, first);
        // With nothing newer than first, the wait times out after 20 ms and returns first
        // unchanged.
        Assert.Equal(first, manager.WaitChanges(first, TimeSpan.FromMilliseconds(20)));

        var waiter = Task.Run(() => manager.WaitChanges(first, TimeSpan.FromSeconds(60)));
        // The sleep lets the waiter block before the clock moves, so the test covers release by
        // NotifyChanges rather than an immediate return.
        Thread.Sleep(100);
        service.Now = service.Now.AddSeconds(1);
        manager.NotifyChanges();
        Assert.True(waiter.Wait(TimeSpan.FromSeconds(10)));
        // The released waiter returns the clock value at notification time, one second after
        // first.
        Assert.Equal(service.Now, waiter.Result);
    }

    private sealed class HourCalendar : IPeriodicCalendar
    {
        public DateTime GetCurrent(DateTime dateTime) => DateTimeHelper.Round(dateTime, TimeSpan.FromHours(1));
        public DateTime GetNext(DateTime dateTime) => this.GetCurrent(dateTime).AddHours(1);
        public DateTime Add(DateTime dateTime, TimeSpan value) => dateTime + value;
    }

    [Fact]
    public void PeriodicSequenceListsTheBoundaries()
    {
        var start = new DateTime(2024, 1, 1, 0, 30, 0, DateTimeKind.Utc);
        var end = new DateTime(2024, 1, 1, 2, 30, 0, DateTimeKind.Utc);
        var hours = new HourCalendar();
        // From 00:30 to 02:30 the sequence lists the 01:00 and 02:00 boundaries; true adds 03:00,
        // the boundary after the end, but with the end exactly at 02:00 nothing is added.
        Assert.Equal(new[] { 1, 2 }, hours.CreatePeriodicSequenceTime(start, end, false).Select(t => t.Hour));
        Assert.Equal(new[] { 1, 2, 3 }, hours.CreatePeriodicSequenceTime(start, end, true).Select(t => t.Hour));
        Assert.Equal(new[] { 1, 2 }, hours.CreatePeriodicSequenceTime(start, end.AddMinutes(-30), true).Select(t => t.Hour));
    }
}
