/*
 * Unit tests for data input and output: a delimited-text reader and writer, DGML graph writing,
 * XML schema validation, data-contract and JSON serialization, attribute bags, path and stream
 * helpers, temporary files, and byte, color and MIME helpers. Most tests build their input in
 * memory with StringReader or StringWriter, run a write or read, and parse the output back, so
 * each writer is checked against its reader. Tests whose expected text depends on culture set
 * CurrentCulture and restore it in a finally block.
 */
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using FendaVia.Renrivan;
using FendaVia.Renrivan.Data.Text;
using FendaVia.Renrivan.Graphs.Dgml;
using FendaVia.Renrivan.IO;
using Xunit;

namespace FendaVia.Renrivan.Tests;

public class TextDataTests
{
    [Fact]
    public void ReadsDelimitedText()
    {
        // The first line is the header. With StartLine = 1 the "skipped" row after it is passed
        // over, so data starts at "alpha". The quoted "be;ta" keeps its separator, and NIL marks a
        // null field.
        var text = "name;when;count;flag\nskipped;;;\nalpha;2024-01-02 03:04;12;1\n\"be;ta\";2024-02-03 04:05;NIL;0\n";
        var settings = new TextDataReaderSettings { FieldSeparator = ";", ContainsHeader = true, StartLine = 1, NullValue = "NIL", DateTimeFormat = "yyyy-MM-dd HH:mm" };
        using var reader = new TextDataReader(new StringReader(text), settings);

        // Reading a field before the first Read throws InvalidOperationException, since no row is
        // current yet.
        Assert.Throws<InvalidOperationException>(() => reader.GetString(0));
        Assert.True(reader.Read());
        // Fields are reached by header name or by ordinal. "when" is parsed with DateTimeFormat,
        // "12" reads as both Int32 and Byte, and "1" reads as true.
        Assert.Equal("alpha", reader["name"]);
        Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 0), reader.GetDateTime(reader.GetOrdinal("when")));
        Assert.Equal(12, reader.GetInt32(2));
        Assert.Equal(12, reader.GetByte(2));
        Assert.True(reader.GetBoolean(3));
        // GetOrdinal returns -1 for an unknown name, but the indexer throws ArgumentException.
        // Ordinal 7 is past the four columns, so it throws ArgumentOutOfRangeException with 7 as
        // ActualValue.
        Assert.Equal(-1, reader.GetOrdinal("unknown"));
        Assert.Throws<ArgumentException>(() => reader["unknown"]);
        var outOfRange = Assert.Throws<ArgumentOutOfRangeException>(() => reader.GetString(7));
        Assert.Equal(7, outOfRange.ActualValue);

        Assert.True(reader.Read());
        Assert.Equal("be;ta", reader.GetString(0));
        // NIL is reported as DB null. GetValues copies all four fields and puts null in that slot.
        Assert.True(reader.IsDBNull(2));
        var values = new object[4];
        Assert.Equal(4, reader.GetValues(values));
        Assert.Null(values[2]);
        Assert.False(reader.Read());
        // Once the rows run out, Read returns false. Empty input with these settings is expected
        // to fail in the constructor with InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => new TextDataReader(new StringReader(""), settings));
    }

    [Fact]
    public void WrittenTextReadsBack()
    {
        var output = new StringWriter();
        // The column names are fixed when the writer is created. Values are set by name or
        // ordinal, and each Write emits one row; the second row shows values can be set again
        // after it.
        var writer = new TextDataWriter(output, new[] { "name", "when", "value" }, new TextDataWriterSettings { ContainsHeader = true });
        var when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
        writer.WriteString("name", "alpha");
        writer.WriteDateTime(1, when);
        writer.WriteDouble("value", 1.5);
        writer.Write();
        writer.WriteString(0, "beta");
        // Null date and number values are written so that the reader below reports them as DB
        // null.
        writer.WriteDateTime("when", null);
        writer.WriteInt32(2, null);
        writer.Write();
        // A column name that was not given at construction throws ArgumentException.
        Assert.Throws<ArgumentException>(() => writer.WriteString("unknown", "x"));

        // The reader parses dates with the ISO 8601 format.
        var settings = new TextDataReaderSettings { ContainsHeader = true, NullValue = "", DateTimeFormat = DateTimeHelper.Iso8601Format };
        using var reader = new TextDataReader(new StringReader(output.ToString()), settings);
        Assert.True(reader.Read());
        Assert.Equal("alpha", reader.GetString(0));
        // The parsed value is compared after ToUniversalTime, so only the instant has to match,
        // not the DateTimeKind.
        Assert.Equal(when, reader.GetDateTime(1).ToUniversalTime());
        Assert.Equal(1.5, reader.GetDouble(2));
        Assert.True(reader.Read());
        Assert.Equal("beta", reader.GetString(0));
        Assert.True(reader.IsDBNull(1));
        Assert.True(reader.IsDBNull(2));
    }
}

public class DgmlTests
{
    [Fact]
    public void WritesAGraphThatReadsBack()
    {
        // The graph gets one category, one property, two nodes, a child, a link and a style, and
        // the written XML is then checked element by element.
        var graph = new DgmlDirectedGraph();
        var important = graph.Categories.Add("Important", "Very important");
        var owner = graph.Properties.Add("Owner", typeof(string), "Owner");
        var a = graph.Nodes.Add("a", "Node A");
        var b = graph.Nodes.Add("b");
        a.Category = important;
        a.Properties.Add(owner, "me");
        // AddChild turns a into a group. The output marks a as Expanded, adds a Contains link to c
        // ahead of the user link, and writes three nodes.
        var child = a.AddChild("c", "Child");
        graph.Links.Add(a, b).Label = "to b";
        var style = graph.Styles.Add(DgmlStyleTargetType.Node, "HasCategory('Important')");
        style.Setters.Add(owner, "styled");

        // A duplicate node id and setting the same property twice on a node throw
        // InvalidOperationException. Linking to a node from another graph, or using another
        // graph's category, throws ArgumentException.
        Assert.Throws<InvalidOperationException>(() => graph.Nodes.Add("a"));
        Assert.Throws<InvalidOperationException>(() => a.Properties.Add(owner, "again"));
        var other = new DgmlDirectedGraph();
        Assert.Throws<ArgumentException>(() => graph.Links.Add(a, other.Nodes.Add("x")));
        Assert.Throws<ArgumentException>(() => b.Category = other.ContainsCategory);

        var output = new StringWriter();
        using (var writer = XmlWriter.Create(output))
            graph.WriteTo(writer);

        // Every written element is in the DGML namespace, so each lookup prefixes ns.
        XNamespace ns = "http://schemas.microsoft.com/vs/2009/dgml";
        var root = XDocument.Parse(output.ToString()).Root;
        Assert.Equal(ns + "DirectedGraph", root.Name);
        var nodeA = root.Element(ns + "Nodes").Elements().Single(e => (string)e.Attribute("Id") == "a");
        Assert.Equal("Node A", (string)nodeA.Attribute("Label"));
        Assert.Equal("Important", (string)nodeA.Attribute("Category"));
        // A node property is written as an attribute named after the property id, here Owner="me".
        Assert.Equal("me", (string)nodeA.Attribute("Owner"));
        Assert.Equal("Expanded", (string)nodeA.Attribute("Group"));
        Assert.Equal(3, root.Element(ns + "Nodes").Elements().Count());
        var links = root.Element(ns + "Links").Elements().ToArray();
        Assert.Equal("Contains", (string)links[0].Attribute("Category"));
        Assert.Equal("c", (string)links[0].Attribute("Target"));
        Assert.Equal("to b", (string)links[1].Attribute("Label"));
        // The Contains category is written before the user-defined Important category.
        Assert.Equal(new[] { "Contains", "Important" }, root.Element(ns + "Categories").Elements().Select(e => (string)e.Attribute("Id")));
        // A property's DataType holds the full type name.
        Assert.Equal("System.String", (string)root.Element(ns + "Properties").Elements().First().Attribute("DataType"));
        var styleElement = root.Element(ns + "Styles").Element(ns + "Style");
        Assert.Equal("Node", (string)styleElement.Attribute("TargetType"));
        Assert.Equal("HasCategory('Important')", (string)styleElement.Element(ns + "Condition").Attribute("Expression"));
        Assert.Equal("styled", (string)styleElement.Element(ns + "Setter").Attribute("Value"));
        Assert.Equal("Child", child.Label);
    }
}

public class XmlAndSerializationTests
{
    /// <summary>
    /// The schema requires the root element to hold one integer element named n.
    /// </summary>
    private const string Schema = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='root'><xs:complexType><xs:sequence><xs:element name='n' type='xs:int'/></xs:sequence></xs:complexType></xs:element></xs:schema>";

    [Fact]
    public void ValidatesDocumentsAgainstASchema()
    {
        // Validate returns a result rather than throwing. "x" fails the integer type, so HasErrors
        // is set and at least one message is present.
        var valid = XmlHelper.Validate(new StringReader("<root><n>1</n></root>"), new StringReader(Schema));
        Assert.False(valid.HasErrors);
        var invalid = XmlHelper.Validate(new StringReader("<root><n>x</n></root>"), new StringReader(Schema));
        Assert.True(invalid.HasErrors);
        Assert.NotEmpty(invalid.Messages);
        var schema = System.Xml.Schema.XmlSchema.Read(new StringReader(Schema), null);
        // IsValid takes an already loaded XmlSchema. An element m where n is required produces
        // errors.
        Assert.True(XmlHelper.IsValid(new StringReader("<root><m/></root>"), schema).HasErrors);
    }

    [DataContract]
    public sealed class Sample
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public int Count { get; set; }
    }

    [Fact]
    public void RoundTripsThroughDataContracts()
    {
        var sample = new Sample { Name = "x", Count = 3 };
        // Each round trip serializes and then deserializes, comparing both fields.
        // CloneWithDataContract must return a new instance holding the same data.
        var xml = SerializationHelper.DeserializeWithDataContract<Sample>(SerializationHelper.SerializeWithDataContract(sample));
        Assert.Equal(("x", 3), (xml.Name, xml.Count));
        var json = SerializationHelper.JsonDeserialize<Sample>(SerializationHelper.JsonSerialize(sample));
        Assert.Equal(("x", 3), (json.Name, json.Count));
        var clone = SerializationHelper.CloneWithDataContract(sample);
        Assert.NotSame(sample, clone);
        Assert.Equal("x", clone.Name);
        // Whitespace-only input throws ArgumentException.
        Assert.Throws<ArgumentException>(() => SerializationHelper.DeserializeWithDataContract<Sample>(" "));
    }

    [Fact]
    public void AttributeBagsRoundTripThroughJson()
    {
        var attributes = new Attributes { ["n"] = 3 };
        Assert.Equal(3, attributes.GetValue<int>("n"));
        // GetValue throws KeyNotFoundException for a missing key and InvalidOperationException
        // when the stored value has another type, here an int read as string.
        Assert.Throws<KeyNotFoundException>(() => attributes.GetValue<int>("m"));
        Assert.Throws<InvalidOperationException>(() => attributes.GetValue<string>("n"));

        var simple = new SimpleAttributes();
        simple.AddAttribute("count", 3);
        simple.AddAttribute("name", "x");
        // SimpleAttributes and ObjectAttributes keep typed values across System.Text.Json, so
        // after the round trip the string and the bool still read back through GetValue with their
        // types.
        var simpleBack = JsonSerializer.Deserialize<SimpleAttributes>(JsonSerializer.Serialize(simple));
        Assert.Equal("x", simpleBack.GetValue<string>("name"));

        var objects = new ObjectAttributes();
        objects.AddAttribute("flag", true);
        objects.AddAttribute("name", (object)"y");
        var objectsBack = JsonSerializer.Deserialize<ObjectAttributes>(JsonSerializer.Serialize(objects));
        Assert.True(objectsBack.GetValue<bool>("flag"));
        Assert.Equal("y", objectsBack.GetValue<string>("name"));

        var plainBack = JsonSerializer.Deserialize<Attributes>(JsonSerializer.Serialize(new Attributes { ["s"] = "z" }));
        Assert.Equal("z", plainBack.GetValue<string>("s"));
    }
}

public class IOTests
{
    [Fact]
    public void PathHelperRules()
    {
        Assert.True(PathHelper.IsValid("dir/file.txt"));
        // A colon inside a later path segment makes the path invalid. A trailing slash marks a
        // directory name.
        Assert.False(PathHelper.IsValid("C:/a:b"));
        Assert.True(PathHelper.IsDirectoryName("dir/"));
        Assert.True(PathHelper.IsFileName("file.txt"));
        var saved = CultureInfo.CurrentCulture;
        // The invariant culture keeps the timestamp text independent of the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            // The timestamp goes between the name and the extension as an underscore, eight date
            // digits, a dash and six time digits. StripTimestampFromFileName removes it again.
            var stamped = PathHelper.GetTimestampFileName("app.log", new DateTime(2024, 1, 31, 23, 59, 59));
            Assert.Equal("app_20240131-235959.log", stamped);
            Assert.Equal("app.log", PathHelper.StripTimestampFromFileName(stamped));
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }

        // A name with no timestamp is returned unchanged.
        Assert.Equal("plain.log", PathHelper.StripTimestampFromFileName("plain.log"));
        // IsMatch ignores case, * does not cross a directory separator, and ? matches exactly one
        // character, so "r?.csv" does not match "report.csv".
        Assert.True(PathHelper.IsMatch("Report.CSV", "*.csv"));
        Assert.False(PathHelper.IsMatch("dir\\report.csv", "*.csv"));
        Assert.False(PathHelper.IsMatch("report.csv", "r?.csv"));
    }

    [Fact]
    public void StreamExtensionsReadSkipAndWriteLines()
    {
        var output = new StringWriter();
        output.WriteLines(new[] { "a", "b", "c" });
        var reader = new StringReader(output.ToString());
        // SkipLines returns how many lines it passed. ReadLines(1) reads one line and ReadLines()
        // reads the rest. At the end, SkipLines(3) returns 0.
        Assert.Equal(1, reader.SkipLines(1));
        Assert.Equal(new[] { "b" }, reader.ReadLines(1));
        Assert.Equal(new[] { "c" }, reader.ReadLines());
        Assert.Equal(0, reader.SkipLines(3));
        // A null entry among the lines is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => output.WriteLines(new[] { "x", null }));
    }

    [Fact]
    public void TemporaryFilesAndDirectoriesGoAwayOnDispose()
    {
        // The file already exists after construction. Dispose deletes it, and Path then throws
        // ObjectDisposedException.
        var file = new TemporaryFile();
        var filePath = file.Path;
        Assert.True(File.Exists(filePath));
        file.Dispose();
        Assert.False(File.Exists(filePath));
        Assert.Throws<ObjectDisposedException>(() => file.Path);

        var directory = new TemporaryDirectory();
        var directoryPath = directory.Path;
        // A file inside the directory shows that Dispose removes a non-empty directory.
        // FromExistingPath on the deleted path then throws ArgumentException.
        File.WriteAllText(Path.Combine(directoryPath, "x.txt"), "x");
        directory.Dispose();
        Assert.False(Directory.Exists(directoryPath));
        Assert.Throws<ObjectDisposedException>(() => directory.Path);
        Assert.Throws<ArgumentException>(() => TemporaryDirectory.FromExistingPath(directoryPath));
    }
}

public class BytesColorsAndMimeTests
{
    [Fact]
    public void ConvertsKnownBytes()
    {
        // GetBytes reads two hex digits per byte. ToUInt16 at offset 0 joins 1 and 2 big-endian as
        // 1*256+2 = 258.
        var bytes = BitHelper.GetBytes("0102038180");
        Assert.Equal(new byte[] { 1, 2, 3, 0x81, 0x80 }, bytes);
        Assert.Equal(258, BigEndianConverter.ToUInt16(bytes, 0));
        Assert.Equal(66051u, BigEndianConverter.ToUInt32(bytes, 0));
        Assert.Equal(-384, BigEndianConverter.ToInt16(bytes, 3));
        // Two bytes from offset 4 would run past the five-byte array, and an odd number of hex
        // digits is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => BigEndianConverter.ToInt16(bytes, 4));
        Assert.Throws<ArgumentException>(() => BitHelper.GetBytes("abc"));
        // Bit index 2 is the only set bit of 0b100.
        Assert.True(((byte)0b100).GetBit(2));
        Assert.False(((byte)0b100).GetBit(0));
    }

    [Fact]
    public void ColorsFromAndToStrings()
    {
        // "#0A141E" parses as the hex pairs 10, 20 and 30. ToRgbString and ToRgbaString both
        // round-trip through FromString, and the RGBA form keeps alpha 0.
        var color = Color.FromString("#0A141E");
        Assert.Equal((10, 20, 30), (color.R, color.G, color.B));
        Assert.Equal("#0A141E", color.ToString());
        Assert.Equal(color, Color.FromString(color.ToRgbString()));
        var transparent = Color.FromArgb(0, 1, 2, 3);
        Assert.Equal(transparent, Color.FromString(transparent.ToRgbaString()));
        // These two colors share R, G and B but differ in alpha, so they are not equal.
        Assert.NotEqual(Color.FromRgb(1, 2, 3), transparent);
        Assert.False(Color.IsValid("blue"));
        // Named colors such as "blue" are not accepted, and the error message quotes the input.
        var error = Assert.Throws<ArgumentException>(() => Color.FromString("blue"));
        Assert.Contains("'blue'", error.Message);
        Assert.Equal("text/csv", MimeTypes.Csv.FullName);
        Assert.Equal("application/json", MimeTypes.Json.ToString());
    }
}
