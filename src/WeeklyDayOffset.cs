/*
 * Names the days of the week from Sunday as 0 to Saturday as 6, the same numbering as
 * System.DayOfWeek, so values convert with a plain cast. Members serialize by name under the
 * shared Renrivan XML namespace and take localized names from RecurringPeriodResourcesUI. There
 * are no Display(Name) attributes.
 */
using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    [DataContract(Namespace = RenrivanConstants.RenrivanXmlNamespace)]
    [LocalizableDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.WeeklyDayOffset))]
    public enum WeeklyDayOffset
    {
        /// <summary>
        /// Sunday at 0 makes it the default value, matching DayOfWeek.Sunday.
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Sunday))]
        Sunday = 0,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Monday))]
        Monday = 1,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Tuesday))]
        Tuesday = 2,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Wednesday))]
        Wednesday = 3,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Thursday))]
        Thursday = 4,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Friday))]
        Friday = 5,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Saturday))]
        Saturday = 6,
    }
}
