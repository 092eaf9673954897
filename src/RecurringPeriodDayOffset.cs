/*
 * Lists day-of-month choices 1 through 28, plus LastDay stored as 99. Every number from 1 to 28
 * exists in every month, February of a common year included. The enum has no members for 29 to 31.
 * Each member is a data contract EnumMember in the shared Renrivan XML namespace, carries its
 * number as Display(Name), and takes a localized label from RecurringPeriodResourcesUI.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Renrivan;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Values equal the day numbers, so (int)RecurringPeriodDayOffset.Seven is 7. Serialized data
    /// uses member names, so renaming a member changes the contract.
    /// </summary>
    [DataContract(Namespace = RenrivanConstants.RenrivanXmlNamespace)]
    [LocalizableDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.RecurringPeriodDayOffset))]
    public enum RecurringPeriodDayOffset
    {
        /// <summary>
        /// No member has value 0, so default(RecurringPeriodDayOffset) is not a named day. One
        /// reuses the resource shared with the hour, minute, second and monthly enums.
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

        [Display(Name = "7")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Seven))]
        Seven = 7,

        [Display(Name = "8")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Eight))]
        Eight = 8,

        [Display(Name = "9")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Nine))]
        Nine = 9,

        [Display(Name = "10")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Ten))]
        Ten = 10,
        
        [Display(Name = "11")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Eleven))]
        Eleven = 11,

        [Display(Name = "12")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Twelve))]
        Twelve = 12,

        [Display(Name = "13")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Thirteen))]
        Thirteen = 13,

        [Display(Name = "14")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Fourteen))]
        Fourteen = 14,

        /// <summary>
        /// Fifteen reuses the same resource as the minute and second enums, so changing that text
        /// affects all three.
        /// </summary>
        [Display(Name = "15")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Fifteen))]
        Fifteen = 15,

        [Display(Name = "16")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Sixteen))]
        Sixteen = 16,
        
        [Display(Name = "17")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Seventeen))]
        Seventeen = 17,

        [Display(Name = "18")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Eighteen))]
        Eighteen = 18,

        [Display(Name = "19")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Nineteen))]
        Nineteen = 19,

        [Display(Name = "20")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.Twenty))]
        Twenty = 20,

        [Display(Name = "21")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentyOne))]
        TwentyOne = 21,
        
        [Display(Name = "22")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentyTwo))]
        TwentyTwo = 22,

        [Display(Name = "23")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentyThree))]
        TwentyThree = 23,

        [Display(Name = "24")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentyFour))]
        TwentyFour = 24,

        [Display(Name = "25")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentyFive))]
        TwentyFive = 25,
        
        [Display(Name = "26")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentySix))]
        TwentySix = 26,

        [Display(Name = "27")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentySeven))]
        TwentySeven = 27,

        /// <summary>
        /// 28 is the highest day number that every month has, so each value up to here is a valid
        /// day in any month.
        /// </summary>
        [Display(Name = "28")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.TwentyEight))]
        TwentyEight = 28,

        /// <summary>
        /// LastDay takes 99, a number no month reaches, so it cannot collide with a real day.
        /// (int)LastDay is 99, not 31, and its Display(Name) is "99" while its localized label
        /// comes from the LastDay resource.
        /// </summary>
        [Display(Name = "99")]
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(RecurringPeriodResourcesUI.LastDay))]
        LastDay = 99,
    }
}
