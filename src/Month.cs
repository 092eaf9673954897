/*
 * Names the twelve months with values 1 to 12, the same numbering DateTime.Month returns, so a
 * DateTime's Month casts straight to a member. Each member is a data contract EnumMember under the
 * shared Renrivan XML namespace and takes a localized name from RecurringPeriodResourcesUI. Unlike
 * the numeric period enums, it has no Display(Name) attributes.
 */
using System.Runtime.Serialization;
using FendaVia.Renrivan;

// ReSharper disable InconsistentNaming

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Serialized by member name, so renaming a month changes the contract.
    /// </summary>
    [DataContract(Namespace = RenrivanConstants.RenrivanXmlNamespace)]
    [LocalizableDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Month))]
    public enum Month
    {
        /// <summary>
        /// Numbering starts at 1, so a DateTime whose Month is 3 casts to March. No member has
        /// value 0, so default(Month) is not a named month.
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.January))]
        January = 1,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.February))]
        February = 2,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.March))]
        March = 3,
        
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.April))]
        April = 4,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.May))]
        May = 5,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.June))]
        June = 6,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.July))]
        July = 7,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.August))]
        August = 8,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.September))]
        September = 9,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.October))]
        October = 10,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.November))]
        November = 11,

        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.December))]
        December = 12,
    }
}
