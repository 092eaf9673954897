namespace FendaVia.Renrivan.Data.Text
{
	public interface ITextDataReaderSettings
	{
		/// <summary>
		/// The start line and the header flag are separate settings. The code does not show how
		/// they combine.
		/// </summary>
		bool ContainsHeader { get; }
		string DateTimeFormat { get; }
		string FieldSeparator { get; }
		string NullValue { get; }
		int StartLine { get; }
	}
}
