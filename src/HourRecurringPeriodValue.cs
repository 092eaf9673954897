/*
 * Lists the hour counts a recurring period may use: 1, 2, 3, 4, 6, 8 and 12, each dividing 24
 * evenly. Every member is a data contract EnumMember under the shared Renrivan XML namespace. Each
 * shows its number through Display(Name) and takes a localized label from
 * RecurringPeriodResourcesUI.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Enum values equal the hour counts, so (int)HourRecurringPeriodValue.Eight is 8.
    /// </summary>
    [DataContract(Namespace = RenrivanConstants.RenrivanXmlNamespace)]
    [LocalizableDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.HourRecurringPeriodValue))]
    public enum HourRecurringPeriodValue
    {
        /// <summary>
        /// EnumMember without a Value serializes the member name, so renaming a member changes the
        /// contract.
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

        [Display(Name = "6")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Six))]
        Six = 6,

        [Display(Name = "8")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Eight))]
        Eight = 8,

        [Display(Name = "12")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Twelve))]
        Twelve = 12,
    }
}
