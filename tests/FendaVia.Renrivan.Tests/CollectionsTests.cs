/*
 * Unit tests for the collection types: a generic directed graph with its cycle and layering
 * algorithms, a time-keyed multi-value collection, interval collections and interval splitting, a
 * list filled from many threads, a null-rejecting collection and a weakly referencing collection.
 * Each test class builds its fixture through a small static helper (Build or At), then asserts on
 * the results and on the exception types thrown for bad input. The weak-reference test relies on
 * helpers marked NoInlining, so the objects they create have no live reference left when the
 * garbage collector runs.
 */
using FendaVia.Renrivan;
using FendaVia.Renrivan.Collections;
using Xunit;

namespace FendaVia.Renrivan.Tests;

public class GraphTests
{
    /// <summary>
    /// Creates five nodes holding the values 1 to 5, then adds one edge per pair. Pairs use the
    /// 1-based node values, so (2, 3) links nodes[1] to nodes[2]. Each edge stores text such as
    /// "2-&gt;3", which later assertions read back.
    /// </summary>
    private static (Graph<int, string> Graph, Node<int, string>[] Nodes) Build(params (int From, int To)[] edges)
    {
        var graph = new Graph<int, string>();
        var nodes = Enumerable.Range(1, 5).Select(graph.AddNode).ToArray();
        foreach (var (from, to) in edges)
            graph.AddEdge(nodes[from - 1], nodes[to - 1], $"{from}->{to}");
        return (graph, nodes);
    }

    [Fact]
    public void FindCyclesWithAndWithoutACycle()
    {
        // The chain 1→2→3 has no cycle, so the result is empty. The second graph adds 3→1 and an
        // unrelated 4→5 edge. Its cycle is compared after sorting, so the test does not depend on
        // which node the reported cycle starts from.
        Assert.Empty(GraphAlgorithms.FindCycles(Build((1, 2), (2, 3)).Graph));
        var cycles = GraphAlgorithms.FindCycles(Build((1, 2), (2, 3), (3, 1), (4, 5)).Graph);
        Assert.NotEmpty(cycles);
        Assert.Equal(new[] { 1, 2, 3 }, cycles[0].Nodes.Select(n => n.Value).OrderBy(v => v));

        // Node 4 is reached twice, through 2 and through 3, before the 4↔5 loop. Exactly one cycle
        // is expected, listed as 5 then 4, so reaching a node by a second path must not produce an
        // extra cycle.
        var reachedTwice = GraphAlgorithms.FindCycles(Build((1, 2), (1, 3), (2, 4), (3, 4), (4, 5), (5, 4)).Graph);
        Assert.Equal(new[] { 5, 4 }, Assert.Single(reachedTwice).Nodes.Select(n => n.Value));
    }

    [Fact]
    public void ExplorationStepsFollowTheLongestPath()
    {
        // Diamond 1→{2,3}→4→5. Each node lands one step after its deepest predecessor, giving the
        // steps 1, then 2 and 3, then 4, then 5.
        var (graph, nodes) = Build((1, 2), (1, 3), (2, 4), (3, 4), (4, 5));
        var steps = GraphAlgorithms.GetExplorationSteps(graph);
        Assert.Equal(new[] { "1", "2,3", "4", "5" }, steps.Select(s => string.Join(",", s.Values)));
        // Incoming edges are kept on the target node. nodes[3] holds value 4, and its first
        // predecessor edge is expected to be 2->4.
        Assert.Equal("2->4", nodes[3].PredecessorEdges[0].Value);
        Assert.Same(nodes[0], nodes[1].Predecessors[0]);
        // A two-node loop has no layering, so GetExplorationSteps is expected to throw
        // InvalidOperationException. Adding an edge to a node owned by another graph is expected
        // to throw ArgumentException.
        Assert.Throws<InvalidOperationException>(() => GraphAlgorithms.GetExplorationSteps(Build((1, 2), (2, 1)).Graph));
        Assert.Throws<ArgumentException>(() => graph.AddEdge(nodes[0], new Graph<int, string>().AddNode(9), "x"));
    }
}

public class TimeValuesCollectionTests
{
    /// <summary>
    /// Every time is on the same hour in UTC and differs only by whole minutes, so the times have
    /// no millisecond part and pass the check made at the end of the next test.
    /// </summary>
    private static DateTime At(int minute) => new DateTime(2024, 1, 1, 10, minute, 0, DateTimeKind.Utc);

    [Fact]
    public void AddQueryRemoveAndClear()
    {
        var collection = new TimeValuesCollection<string>();
        // Values are added out of time order, and at minute 10 "b" is added before "a". The
        // assertions below show that values sharing a time come back as "a", "b", not in insertion
        // order.
        collection.Add(At(10), "b");
        collection.Add(At(0), "a");
        collection.Add(At(10), "a");
        collection.Add(At(20), "c");
        Assert.Equal(4, collection.Count);
        // GetValues matches the exact time only. Minute 5 has no entry, so it yields an empty
        // sequence rather than a neighbouring time's values.
        Assert.Equal(new[] { "a", "b" }, collection.GetValues(At(10)));
        Assert.Empty(collection.GetValues(At(5)));
        // GetValuesAfter(5) walks forward: a and b at 10, then c at 20. GetValuesBefore(15) walks
        // backward: b and a at 10, then a at 0, which is the stored order reversed.
        Assert.Equal(new[] { "a", "b", "c" }, collection.GetValuesAfter(At(5)));
        Assert.Equal(new[] { "b", "a", "a" }, collection.GetValuesBefore(At(15)));
        // Each call gives the nearest stored time on one side of minute 15. Past the last time,
        // GetTimeAfter returns null rather than throwing.
        Assert.Equal(At(10), collection.GetTimeBefore(At(15)));
        Assert.Equal(At(20), collection.GetTimeAfter(At(15)));
        Assert.Null(collection.GetTimeAfter(At(25)));
        Assert.Equal(At(0), collection.FirstTime);

        // Only the values at that time that match the predicate are removed, which leaves b.
        collection.Remove(At(10), v => v == "a");
        Assert.Equal(new[] { "b" }, collection.GetValues(At(10)));
        // Clear(5, 20) removes b at 10 and c at 20 and returns 2, so a value at the upper bound is
        // removed. The value a at 0 lies before the range and stays.
        Assert.Equal(2, collection.Clear(At(5), At(20)));
        Assert.Equal(new[] { "a" }, collection);
        // A time with 5 milliseconds is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => collection.Add(new DateTime(2024, 1, 1, 0, 0, 0, 5, DateTimeKind.Utc), "x"));
    }

    [Fact]
    public void BuiltFromOrderedAndUnorderedLists()
    {
        var ordered = new TimeValuesCollection<string>(new[]
        {
            new KeyValuePair<DateTime, string>(At(0), "a"),
            new KeyValuePair<DateTime, string>(At(0), "b"),
            new KeyValuePair<DateTime, string>(At(0), "c"),
            new KeyValuePair<DateTime, string>(At(5), "d"),
        });
        Assert.Equal(new[] { "a", "b", "c" }, ordered.GetValues(At(0)));
        // Count counts values, not times: removing the three values at minute 0 takes it from 4 to
        // 1.
        ordered.Remove(At(0), _ => true);
        Assert.Equal(new[] { "d" }, ordered);
        Assert.Equal(1, ordered.Count);

        // Out-of-order pairs are sorted by time at construction, so enumeration gives a, b, c and
        // LastTime is minute 10.
        var unordered = new TimeValuesCollection<string>(new[]
        {
            new KeyValuePair<DateTime, string>(At(10), "b"),
            new KeyValuePair<DateTime, string>(At(0), "a"),
            new KeyValuePair<DateTime, string>(At(10), "c"),
        });
        Assert.Equal(new[] { "a", "b", "c" }, unordered);
        Assert.Equal(At(10), unordered.LastTime);
    }
}

public class IntervalTests
{
    private static DateTime At(int hour) => new DateTime(2024, 1, 1, hour, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void IntervalCollectionGivesTouchingOrContainedValues()
    {
        // Here At takes hours, and At(6) to At(6) is a zero-length interval.
        var collection = new IntervalTimeCollection<string>();
        collection.Add(At(1), At(3), "a");
        collection.Add(At(3), At(5), "b");
        collection.Add(At(6), At(6), "c");
        // The default query counts touching endpoints. The point 3..3 touches the end of a and the
        // start of b, so both are returned, and the instant c at 6 is found by 6..8.
        Assert.Equal(new[] { "a", "b" }, collection.GetValues(At(3), At(3)));
        Assert.Equal(new[] { "c" }, collection.GetValues(At(6), At(8)));
        // With true, only intervals lying wholly inside the query count. 2..6 holds b (3..5) and c
        // (6..6) but only part of a (1..3), and 3..5 holds b alone.
        Assert.Equal(new[] { "b", "c" }, collection.GetValues(At(2), At(6), true));
        Assert.Equal(new[] { "b" }, collection.GetValues(At(3), At(5), true));
        // Remove reports whether the value was present, so the second call returns false.
        Assert.True(collection.Remove("a"));
        Assert.False(collection.Remove("a"));
        Assert.Throws<ArgumentOutOfRangeException>(() => collection.Add(At(2), At(1), "x"));
    }

    [Fact]
    public void OpenEndedIntervals()
    {
        // A null bound is open, so null..2 reaches back without limit.
        var open = new IntervalTime(null, At(2));
        Assert.True(open.OverlapsWith(new IntervalTime(At(1), null)));
        // null..2 and 2..3 share only the point 2. OverlapsWith gives false for that pair, while
        // IntersectsWith counts the shared point and gives true.
        Assert.False(open.OverlapsWith(new IntervalTime(At(2), At(3))));
        Assert.True(open.IntersectsWith(new IntervalTime(At(2), At(3))));
        Assert.True(new IntervalTime(null, null).Contains(open));
        // A fully open interval contains null..2, but 0..open does not, because null..2 reaches
        // before hour 0.
        Assert.False(new IntervalTime(At(0), null).Contains(open));
    }

    private sealed record Item(string Name, DateTime Start, DateTime End);

    [Fact]
    public void SplitClipsItemsToSteps()
    {
        var items = new[] { new Item("a", At(0), At(3)), new Item("b", At(2), At(4)) };
        // With a two-hour step from hour 0, the first group holds only a. In the second group, a
        // is clipped to end at 3, b keeps its start at 2, and the group interval ends at 4. An
        // item starting exactly on a step boundary goes only into the later group.
        var groups = TimeSeriesIntervalTimeHelper.Split(items, i => new IntervalTime(i.Start, i.End), TimeSpan.FromHours(2));
        Assert.Equal(2, groups.Count);
        Assert.Equal(new[] { "a" }, groups[0].Items.Select(i => i.Item.Name));
        Assert.Equal(new[] { "a", "b" }, groups[1].Items.Select(i => i.Item.Name));
        Assert.Equal(At(3), groups[1].Items[0].Interval.End);
        Assert.Equal(At(2), groups[1].Items[1].Interval.Start);
        Assert.Equal(At(4), groups[1].Interval.End);

        // The zero-length item 1..1 still forms one group, and its interval end is pushed out by
        // one second so it has some width.
        var instant = TimeSeriesIntervalTimeHelper.Split(new[] { new Item("z", At(1), At(1)) }, i => new IntervalTime(i.Start, i.End), TimeSpan.FromHours(1));
        Assert.Single(instant);
        Assert.Equal(At(1).AddSeconds(1), instant[0].Items[0].Interval.End);
        // A step shorter than one second is rejected with ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => TimeSeriesIntervalTimeHelper.Split(items, i => new IntervalTime(i.Start, i.End), TimeSpan.FromMilliseconds(500)));
    }
}

public class SpecialCollectionTests
{
    [Fact]
    public void ThreadSafeListAndNonNullItems()
    {
        var list = new ThreadSafeList<int>(new List<int>());
        // Parallel.For adds the values 0 to 99 from several threads. A count of 100 shows that no
        // concurrent add was lost.
        Parallel.For(0, 100, list.Add);
        Assert.Equal(100, list.Count);
        Assert.True(list.Remove(50));
        Assert.DoesNotContain(50, list);

        // The collection initializer goes through Add. Null is refused both by Add and by the
        // indexer setter.
        var nonNull = new NonNullItemCollection<string> { "a" };
        Assert.Throws<ArgumentNullException>(() => nonNull.Add(null));
        Assert.Throws<ArgumentNullException>(() => nonNull[0] = null);
    }

    [Fact]
    public void WeakReferencesDropCollectedItems()
    {
        // kept stays referenced by a local for the whole test, so it has to survive collection.
        var kept = new object();
        var collection = new WeakReferenceCollection<object>();
        collection.Add(kept);
        AddUnreferenced(collection);
        var weak = CreateUnreferencedWeak();
        var strong = new WeakReference<object>(kept);

        // Collect, wait for finalizers, then collect again, so objects freed only after
        // finalization are also gone before the weak references are checked.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        var live = new List<object>();
        // Enumeration yields only live targets. The unreferenced object is gone and only kept
        // remains, which Single and Contains confirm.
        foreach (var item in collection)
            live.Add(item);
        Assert.Equal(new[] { kept }, live);
        Assert.Single(collection);
        Assert.Contains(kept, collection);
        // The plain WeakReference to an unreferenced object shows that collection really ran. The
        // one to kept shows that a referenced target survives.
        Assert.False(weak.TryGetTarget(out _));
        Assert.True(strong.TryGetTarget(out var target));
        Assert.Same(kept, target);
    }

    /// <summary>
    /// NoInlining keeps the new object inside this helper's frame, so no reference to it remains in
    /// the calling test when the collector runs.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void AddUnreferenced(WeakReferenceCollection<object> collection) => collection.Add(new object());

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static WeakReference<object> CreateUnreferencedWeak() => new WeakReference<object>(new object());
}
