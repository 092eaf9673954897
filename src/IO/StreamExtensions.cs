/*
 * Reads, writes and skips lines on text readers and writers, with the counted ReadLines as the
 * core that the other two reading methods call.
 */
using System.Collections.Generic;
using System.IO;

namespace FendaVia.Renrivan.IO
{
    public static class StreamExtensions
    {
        public static string[] ReadLines(this TextReader reader)
        {
            ValidationHelper.IsNotNull(reader, "reader");

            return ReadLines(reader, int.MaxValue);
        }

        public static string[] ReadLines(this TextReader reader, int count)
        {
            ValidationHelper.IsNotNull(reader, "reader");
            ValidationHelper.IsGreaterOrEqualThan(count, 0, null);

            // int.MaxValue means no limit, so no capacity is reserved in that case; otherwise the
            // list is sized to count up front.
            var lines = count == int.MaxValue
                            ? new List<string>()
                            : new List<string>(count);

            for (var i = 0; i < count; i++)
            {
                var line = reader.ReadLine();

                // A null line means the reader is exhausted, so fewer than count lines can come
                // back, and a count of 0 gives an empty array.
                if (line == null)
                    break;

                lines.Add(line);
            }

            return lines.ToArray();
        }

        public static void WriteLines(this TextWriter writer, IEnumerable<string> lines)
        {
            ValidationHelper.IsNotNull(writer, "writer");
            ValidationHelper.AllItemsAreNotNull(lines, "lines");

            foreach (var line in lines)
                writer.WriteLine(line);
        }

        public static int SkipLines(this TextReader reader, int count)
        {
            ValidationHelper.IsNotNull(reader, "reader");
            ValidationHelper.IsGreaterOrEqualThan(count, 0, null);

            // The result is the number of lines actually skipped, which is less than count when
            // the text ends first.
            return ReadLines(reader, count).Length;
        }
    }
}
