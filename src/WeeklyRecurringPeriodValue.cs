using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace FendaVia.Renrivan
{
	/// <summary>Specifies the period in weeks</summary>
	[DataContract(Namespace = "http://schemas.vendor.example/renrivan/1.0.0")]
	[LocalizableDisplayName(typeof(RecurringPeriodResourcesUI), nameof(Renrivan.WeeklyRecurringPeriodValue))]
	public enum WeeklyRecurringPeriodValue
	{
		/// <summary>Weekly recurring
		/// </summary>
		[LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(One))]
		[Display(Name = "1")]
		[EnumMember]
		One = 1,

		/// <summary>Recurring every two weeks
		/// </summary>
		[LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(Two))]
		[Display(Name = "2")]
		[EnumMember]
		Two = 2,

		/// <summary>1 time in 4 weeks
		/// </summary>
		[LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(Four))]
		[Display(Name = "4")]
		[EnumMember]
		Four = 4,

		/// <summary>Four times in 52 weeks (typically: quarterly)
		/// </summary>
		[LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(Thirteen))]
		[Display(Name = "13")]
		[EnumMember]
		Thirteen = 13,

		/// <summary>Twice in 52 weeks (typically: half-yearly)
		/// </summary>
		[LocalizableEnumMemberDisplayName(typeof(RecurringPeriodResourcesUI), nameof(TwentySix))]
		[Display(Name = "26")]
		[EnumMember]
		TwentySix = 26
	}
}
