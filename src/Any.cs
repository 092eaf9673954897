namespace FendaVia.Renrivan
{
	/// <summary>
	/// Constants shared by the library's code analysis suppressions.
	/// </summary>
	internal static class Any
	{
		/// <summary>
		/// Justification of suppressions whose reason is final.
		/// </summary>
		public const string CaFinalReason = "The design is final.";
	}
}
