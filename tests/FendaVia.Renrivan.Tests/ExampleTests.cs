/*
 * Runs the example program's entry point on a temporary two-row file and captures its console
 * output by swapping Console.Out, which is restored in finally. The first expected line shows that
 * a bad row is reported and the next row is still processed.
 */
using System.Reflection;
using Xunit;

namespace FendaVia.Renrivan.Tests;

public class ExampleTests
{
    [Fact]
    public void ExamplePrintsEachRowAndGoesOnAfterABadOne()
    {
        using var file = new FendaVia.Renrivan.IO.TemporaryFile();
        File.WriteAllText(file.Path, "name;minutes;reference\nbad;7;2024-01-01 00:00:00\ngood;10;2024-01-01 00:05:00\n");
        var output = new StringWriter();
        var saved = Console.Out;
        Console.SetOut(output);
        try
        {
            Assembly.Load("FendaVia.Renrivan.Example").EntryPoint.Invoke(null, new object[] { new[] { file.Path } });
        }
        finally
        {
            Console.SetOut(saved);
        }

        var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("bad: The argument value is invalid.", lines[0]);
        Assert.Equal("good: Every 10 minutes 00s, next trigger at 2024-01-01 00:10:00Z", lines[1]);
    }
}
