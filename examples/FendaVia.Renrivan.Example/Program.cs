// Reads a semicolon-delimited file of recurring periods (name;minutes;reference, the reference
// in UTC) and prints, for each row, the period's display name and its next trigger.
using FendaVia.Renrivan;
using FendaVia.Renrivan.Data.Text;

var path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "periods.csv");
var settings = new TextDataReaderSettings { FieldSeparator = ";", ContainsHeader = true, DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };

using var file = File.OpenText(path);
using var reader = new TextDataReader(file, settings);
while (reader.Read())
{
    var name = reader.GetString(reader.GetOrdinal("name"));
    try
    {
        var period = new MinuteRecurringPeriod((MinuteRecurringPeriodValue)reader.GetInt32(reader.GetOrdinal("minutes")));
        var reference = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("reference")), DateTimeKind.Utc);
        Console.WriteLine($"{name}: {period.DisplayName}, next trigger at {period.GetNext(reference, TimeZoneInfo.Utc):u}");
    }
    catch (Exception exception) when (exception is ArgumentException or FormatException)
    {
        Console.WriteLine($"{name}: {exception.Message}");
    }
}
