/*
 * Lists the month counts a recurring period may use: 1, 2, 3, 4 and 6, each dividing 12 evenly.
 * Members serialize by name under the shared Renrivan XML namespace, show their number through
 * Display(Name), and take localized labels from RecurringPeriodResourcesUI.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Renrivan;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Values equal the month counts, so (int)MonthlyRecurringPeriodValue.Six is 6.
    /// </summary>
    [DataContract(Namespace = RenrivanConstants.RenrivanXmlNamespace)]
    [LocalizableDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.MonthlyRecurringPeriodValue))]
    public enum MonthlyRecurringPeriodValue
    {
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
    }
}
