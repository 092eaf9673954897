/*
 * Lists the minute counts a recurring period may use: 1 through 6, then 10, 15, 20 and 30, each
 * dividing 60 evenly. Like the other recurring-period enums, every member is a data contract
 * EnumMember under the shared Renrivan XML namespace. Each shows its number through Display(Name)
 * and takes a localized label from RecurringPeriodResourcesUI by resource name.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Values equal the minute counts, so (int)MinuteRecurringPeriodValue.Fifteen is 15. Serialized
    /// data carries member names, not numbers, so renaming a member changes the contract.
    /// </summary>
    [DataContract(Namespace = RenrivanConstants.RenrivanXmlNamespace)]
    [LocalizableDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.MinuteRecurringPeriodValue))]
    public enum MinuteRecurringPeriodValue
    {
        /// <summary>
        /// The One resource is shared with the hour, second, monthly and day-offset enums, so
        /// changing its text changes all of them.
        /// </summary>
        [Display(Name = "1")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.One))]
        One = 1,

        [Display(Name = "2")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Two))]
        Two = 2,

        [Display(Name = "3")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Three))]
        Three = 3,

        [Display(Name = "4")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Four))]
        Four = 4,

        [Display(Name = "5")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Five))]
        Five = 5,

        [Display(Name = "6")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Six))]
        Six = 6,

        [Display(Name = "10")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Ten))]
        Ten = 10,

        [Display(Name = "15")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Fifteen))]
        Fifteen = 15,

        [Display(Name = "20")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Twenty))]
        Twenty = 20,

        [Display(Name = "30")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Thirty))]
        Thirty = 30,
    }
}
