/*
 * Exercises the library's background operation manager, progress reporting, service registration,
 * site records, trace and thread scopes, and async and threading helpers. Long-running bodies are
 * started with Execute and observed by polling Wait on the returned id until the state leaves
 * InProgress, after which the final results can be read only once. Several facts change the
 * thread's culture, principal or synchronization context and restore it in finally blocks or
 * scopes, so the change doesn't leak to later code on the same thread.
 */
using System.Diagnostics;
using System.Globalization;
using System.Security.Claims;
using System.Security.Principal;
using FendaVia.Renrivan;
using FendaVia.Renrivan.Threading;
using Xunit;

namespace FendaVia.Renrivan.Tests;

public class LongRunningOperationTests
{
    /// <summary>
    /// Polls Wait until the state is no longer InProgress and returns that final snapshot,
    /// appending each in-progress snapshot's operation text to the optional list. The manager hands
    /// out final results only once, so callers must use the returned value instead of calling Wait
    /// again.
    /// </summary>
    private static LongRunningOperationResults WaitForEnd(LongRunningOperationManager manager, Guid id, List<string> operations = null)
    {
        while (true)
        {
            var results = manager.Wait(id);
            if (results.State != LongRunningOperationState.InProgress)
                return results;
            operations?.Add(results.Progress.Operation);
        }
    }

    [Fact]
    public void RunsBodiesInTheBackgroundWithTheCallersContext()
    {
        // Timeout is set before the manager exists because the assertion just below shows that
        // building the manager locks the options.
        var options = new LongRunningOperationManagerOptions { Timeout = TimeSpan.FromSeconds(5) };
        using var manager = new LongRunningOperationManager(options);
        Assert.Throws<InvalidOperationException>(() => options.Timeout = TimeSpan.FromSeconds(1));

        var french = new CultureInfo("fr-FR");
        var principal = new GenericPrincipal(new GenericIdentity("alice"), null);
        // The thread's principal and culture are saved so the finally block can put them back for
        // the rest of the test.
        var savedPrincipal = Thread.CurrentPrincipal;
        var savedCulture = CultureInfo.CurrentCulture;
        LongRunningOperation operation;
        // The body blocks on this event, keeping the operation in progress long enough for the
        // first Wait to see the half-way report.
        using var proceed = new ManualResetEventSlim();
        try
        {
            CultureInfo.CurrentCulture = french;
            Thread.CurrentPrincipal = principal;
            // Without the flow of the execution context, only the manager's own capture carries the culture and principal.
            using (ExecutionContext.SuppressFlow())
                operation = manager.Execute(context =>
                {
                    // One out of two is stored as 0.5, the value checked once the body has
                    // started.
                    context.Progress.Report(1, 2, "half");
                    // The timed wait keeps a missing Set from blocking the background body
                    // forever.
                    proceed.Wait(TimeSpan.FromSeconds(5));
                    // With fr-FR captured, 1.5 is formatted as "1,5", and the name comes from the
                    // captured identity, giving the expected result text.
                    return $"{Thread.CurrentPrincipal?.Identity?.Name} {1.5}";
                });
        }
        finally
        {
            CultureInfo.CurrentCulture = savedCulture;
            Thread.CurrentPrincipal = savedPrincipal;
        }

        // The body is still blocked here, so this snapshot must be InProgress with the half-way
        // report.
        var progress = manager.Wait(operation.Id);
        Assert.Equal(LongRunningOperationState.InProgress, progress.State);
        Assert.Equal(0.5m, progress.Progress.Value);
        Assert.Equal("half", progress.Progress.Operation);
        proceed.Set();

        var results = WaitForEnd(manager, operation.Id);
        Assert.Equal(LongRunningOperationState.Succeed, results.State);
        Assert.Equal("alice 1,5", results.Result);
        // Once the final snapshot has been read, the id is no longer known to the manager.
        Assert.Throws<LongRunningOperationNotFoundException>(() => manager.Wait(operation.Id));

        // An Action body has no return value, so the finished results carry a null Result.
        var done = manager.Execute(_ => { });
        Assert.Null(WaitForEnd(manager, done.Id).Result);
    }

    [Fact]
    public void ReportsAFailureOnceAndTracesIt()
    {
        var listener = new StringWriter();
        var options = new LongRunningOperationManagerOptions { Timeout = TimeSpan.FromSeconds(5) };
        // Level All lets every event reach the listener, including the failure trace checked
        // below.
        options.TraceSource.Switch.Level = SourceLevels.All;
        options.TraceSource.Listeners.Add(new TextWriterTraceListener(listener));
        using var manager = new LongRunningOperationManager(options);
        // A lambda that only throws converts to both Action and Func forms, so the explicit Action
        // picks the overload without a result.
        var operation = manager.Execute(new Action<ILongRunningOperationContext>(_ => throw new FormatException("bad {0}")));

        var results = WaitForEnd(manager, operation.Id);
        Assert.Equal(LongRunningOperationState.Failed, results.State);
        // The results keep the body's own exception type rather than a wrapper.
        Assert.IsType<FormatException>(results.Exception);
        Assert.Throws<LongRunningOperationNotFoundException>(() => manager.Wait(operation.Id));
        // Flushing pushes buffered text into the StringWriter before it is read.
        options.TraceSource.Flush();
        Assert.Contains("bad {0}", listener.ToString());

        // Disposing explicitly, ahead of the using declaration's own dispose, checks that Execute
        // is refused afterwards; the later second Dispose must be tolerated.
        manager.Dispose();
        Assert.Throws<ObjectDisposedException>(() => manager.Execute(_ => { }));
    }

    [Fact]
    public void WebTypesRoundTripThroughDataContracts()
    {
        var operation = new LongRunningOperation(Guid.NewGuid());
        // Each web wrapper is built from its core type and cloned through data contract
        // serialization, so only contract members survive the round trip.
        Assert.Equal(operation.Id, SerializationHelper.CloneWithDataContract(new WebLongRunningOperation(operation)).Id);

        var progress = SerializationHelper.CloneWithDataContract(new WebLongRunningOperationProgress(new LongRunningOperationProgress(0.25m, "step")));
        Assert.Equal((0.25m, "step"), (progress.Value, progress.Operation));

        var results = SerializationHelper.CloneWithDataContract(new WebLongRunningOperationResults(
            new LongRunningOperationResults(LongRunningOperationState.Succeed, null, null, new LongRunningOperationProgress(1, "end"))));
        Assert.Equal(LongRunningOperationState.Succeed, results.State);
        Assert.Equal("end", results.Progress.Operation);

        // The implicit conversion from int? builds the wrapper, and the serialized XML must carry
        // the library's service namespace.
        WcfNullable<int> nullable = (int?)5;
        Assert.Equal(5, SerializationHelper.CloneWithDataContract(nullable).Value);
        Assert.Contains("http://schemas.fendavia.com/renrivan/services/1.0.0", SerializationHelper.SerializeWithDataContract(nullable));
    }
}

public class ProgressTests
{
    [Fact]
    public void ProgressKeepsTheLastValueAndOperation()
    {
        // Report overloads take value and operation, operation only, a count out of a total, or
        // value only; each keeps whatever part it is not given.
        var progress = new Progress();
        progress.Report(0.5m, "first");
        progress.Report("second");
        Assert.Equal((0.5m, "second"), (progress.Value, progress.Operation));
        // Three out of four becomes 0.75.
        progress.Report(3, 4);
        Assert.Equal(0.75m, progress.Value);
        progress.Report(0.1m);
        Assert.Equal((0.1m, "second"), (progress.Value, progress.Operation));
        // Values above 1 and counts above their total are rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => progress.Report(2m));
        Assert.Throws<ArgumentOutOfRangeException>(() => progress.Report(5, 4));
        // Progress.None accepts a report without throwing.
        Progress.None.Report(0.3m, "ignored");
    }

    [Fact]
    public void AggregatorAveragesItsSubProgresses()
    {
        var main = new Progress();
        var aggregator = new ProgressAggregator(main);
        // The parts' values are averaged into main: one part at 1 and the other at 0 give 0.5, and
        // the part's operation text is copied to main.
        var parts = aggregator.CreateSubProgress(2);
        parts[0].Report(1m, "one done");
        Assert.Equal((0.5m, "one done"), (main.Value, main.Operation));
        // Adding a third part recomputes the average at once: (1 + 0 + 0) / 3.
        aggregator.CreateSubProgress();
        Assert.Equal(1m / 3, main.Value);
        Assert.Throws<ArgumentOutOfRangeException>(() => aggregator.CreateSubProgress(0));
    }
}

public class ServiceTests
{
    /// <summary>
    /// Implements the library's IServiceProvider, which needs only TryGetService; a missing type
    /// yields null from the dictionary lookup.
    /// </summary>
    private sealed class Provider : IServiceProvider
    {
        public Dictionary<Type, object> Services { get; } = new();
        public object TryGetService(Type serviceType) => this.Services.GetValueOrDefault(serviceType);
    }

    private interface IGreeter { }
    private sealed class Greeter : IGreeter { }
    private sealed class OtherGreeter : IGreeter { }
    private sealed class Configuration : ApplicationConfigurationBase { }
    private sealed class WebFactory : IWebServiceFactory { public object Create(IApplication application) => null; }
    private sealed class HostFactory : IWebServiceHostFactory { public IWebServiceHost Create(object service) => null; }

    [Fact]
    public void ProvidersServeOrRefuse()
    {
        var provider = new Provider();
        var greeter = new Greeter();
        provider.Services[typeof(IGreeter)] = greeter;
        provider.Services[typeof(string[])] = Array.Empty<string>();

        Assert.Same(greeter, provider.GetService<IGreeter>());
        // Lookups match the registered type exactly: the instance sits under IGreeter, so asking
        // for Greeter finds nothing.
        Assert.Null(provider.TryGetService<Greeter>());
        Assert.Throws<InvalidOperationException>(() => provider.GetService<Greeter>());
        // The test expects GetService to refuse string[] even though an empty array is registered
        // under that type.
        Assert.Throws<InvalidOperationException>(() => provider.GetService<string[]>());

        // RootServiceProvider adapts the library provider to System.IServiceProvider.
        System.IServiceProvider root = new RootServiceProvider(provider);
        Assert.Same(greeter, root.GetService(typeof(IGreeter)));
    }

    [Fact]
    public void ConfigurationRegistersReplacesAndFreezes()
    {
        var configuration = new Configuration();
        // Registrations are keyed by service type: the IGreeter entry is later replaced in place
        // at index 0 by OtherGreeter, and the instance call replaces the self-registered Greeter
        // at index 1, leaving two entries.
        configuration.RegisterService<IGreeter, Greeter>();
        configuration.RegisterService<Greeter>();
        configuration.RegisterService<IGreeter, OtherGreeter>();
        var instance = new Greeter();
        configuration.RegisterService<Greeter>(instance);
        Assert.Equal(2, configuration.ServicesType.Count);
        Assert.Equal(typeof(OtherGreeter), configuration.ServicesType[0].ImplementationType);
        Assert.Same(instance, configuration.ServicesType[1].Instance);
        // An implementation not assignable to the service type is rejected, and so is object as a
        // service type.
        Assert.Throws<ArgumentException>(() => configuration.RegisterService(typeof(string), typeof(Greeter)));
        Assert.Throws<ArgumentException>(() => configuration.RegisterService<object, Greeter>());

        var factory = new WebFactory();
        var host = new HostFactory();
        // Registering the same pair again is ignored, while the same factory with a different host
        // factory instance throws.
        configuration.RegisterWebService(factory, host);
        configuration.RegisterWebService(factory, host);
        Assert.Single(configuration.WebServices);
        Assert.Throws<ArgumentException>(() => configuration.RegisterWebService(factory, new HostFactory()));

        // After Freeze every registration method throws InvalidOperationException.
        configuration.Freeze();
        Assert.Throws<InvalidOperationException>(() => configuration.RegisterService<Greeter>());
        Assert.Throws<InvalidOperationException>(() => configuration.RegisterWebService(new WebFactory(), host));
    }
}

public class SiteApplicationTests
{
    [Fact]
    public void SitesHaveIdsNamesAndZones()
    {
        Assert.Equal(1, SiteApplication.Default.Id);
        Assert.Equal("Default site", SiteApplication.Default.Name);

        var paris = TimeZoneInfo.FindSystemTimeZoneById("Europe/Paris");
        // A site built from a name and zone has no id yet: reading Id throws and zero is refused,
        // while setting 7 clears IsNew.
        var site = new SiteApplication("new", paris);
        Assert.True(site.IsNew);
        Assert.Throws<InvalidOperationException>(() => site.Id);
        Assert.Throws<ArgumentException>(() => site.Id = 0);
        site.Id = 7;
        Assert.False(site.IsNew);
        // Names are limited to 100 characters, so 101 fails; a zero id and a blank name are
        // refused by the constructors too.
        Assert.Throws<ArgumentOutOfRangeException>(() => new SiteApplication(new string('x', 101), paris));
        Assert.Throws<ArgumentException>(() => new SiteApplication(0, "zero"));
        Assert.Throws<ArgumentException>(() => new SiteApplication(" ", paris));

        // The round trip keeps id, name and zone, the zone compared by its id.
        var clone = SerializationHelper.CloneWithDataContract(site);
        Assert.Equal((7, "new", paris.Id), (clone.Id, clone.Name, clone.TimeZone.Id));
        // The id and name constructor falls back to UTC.
        Assert.Equal(TimeZoneInfo.Utc, new SiteApplication(2, "utc").TimeZone);
    }
}

public class ScopeTests
{
    [Fact]
    public void ScopesSetAndRestoreTheirState()
    {
        var source = new TraceSource("scopes", SourceLevels.All);
        var listener = new StringWriter();
        source.Listeners.Add(new TextWriterTraceListener(listener));

        // The ambient activity id is saved so the test can check the scope restores it.
        var outer = Trace.CorrelationManager.ActivityId;
        var id = Guid.NewGuid();
        using (new ActivityOperationScope(source, "activity", id))
            Assert.Equal(id, Trace.CorrelationManager.ActivityId);
        Assert.Equal(outer, Trace.CorrelationManager.ActivityId);

        // Nesting a scope with the same operation name doesn't push a second entry; disposing the
        // outer scope pops the one it pushed.
        using (new LogicalOperationScope("operation"))
        {
            Assert.Equal("operation", Trace.CorrelationManager.LogicalOperationStack.Peek());
            using (new LogicalOperationScope("operation"))
                Assert.Single(Trace.CorrelationManager.LogicalOperationStack);
        }
        Assert.Empty(Trace.CorrelationManager.LogicalOperationStack);

        // The "fast" scope has no threshold and is traced at Verbose; "slow" sleeps 20 ms past its
        // 1 ms threshold and is traced at Warning.
        using (new StopwatchScope(source, "fast"))
        {
        }
        using (new StopwatchScope(source, "slow", TimeSpan.FromMilliseconds(1)))
            Thread.Sleep(20);
        // The expected lines follow the TextWriterTraceListener layout of source name, event type
        // and id before the message.
        source.Flush();
        var trace = listener.ToString();
        Assert.Contains("Start", trace);
        Assert.Contains("Stop", trace);
        Assert.Contains("scopes Verbose: 0 : fast :", trace);
        Assert.Contains("scopes Warning: 0 : slow :", trace);

        var principal = new ClaimsPrincipal(new GenericIdentity("bob"));
        var savedPrincipal = Thread.CurrentPrincipal;
        // Both scopes set a thread value for their lifetime and restore the saved one on dispose.
        using (new ThreadPrincipalScope(principal))
            Assert.Same(principal, Thread.CurrentPrincipal);
        Assert.Same(savedPrincipal, Thread.CurrentPrincipal);

        var savedCulture = CultureInfo.CurrentUICulture;
        using (new ThreadUICultureScope(new CultureInfo("de-DE")))
            Assert.Equal("de-DE", CultureInfo.CurrentUICulture.Name);
        Assert.Equal(savedCulture, CultureInfo.CurrentUICulture);
    }
}

public class AsyncAndThreadTests
{
    // Keeps posted work and never runs it, as a UI thread that is blocked in the call would.
    private sealed class QueueContext : SynchronizationContext
    {
        public List<SendOrPostCallback> Posted { get; } = new();

        public override void Post(SendOrPostCallback d, object state) => this.Posted.Add(d);
    }

    [Fact]
    public void RunSynchronouslyReturnsResultsAndThrowsFailures()
    {
        // Assert.Throws checks the exact type, so a faulted task must surface its own exception,
        // not an AggregateException.
        Assert.Equal(3, AsyncHelper.RunSynchronously(async () => { await Task.Yield(); return 3; }));
        Assert.Throws<InvalidOperationException>(() => AsyncHelper.RunSynchronously(() => Task.FromException(new InvalidOperationException())));

        var saved = SynchronizationContext.Current;
        // Under QueueContext, a continuation posted back to the caller's context would never run
        // and the call would hang; ran becoming true shows the awaited work completed without it.
        SynchronizationContext.SetSynchronizationContext(new QueueContext());
        try
        {
            var ran = false;
            AsyncHelper.RunSynchronously(async () => { await Task.Delay(1); ran = true; });
            Assert.True(ran);
            // A delegate that throws before returning a task also surfaces the original exception.
            Assert.Throws<FormatException>(() => AsyncHelper.RunSynchronously<int>(() => throw new FormatException()));
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(saved);
        }
    }

    [Fact]
    public void ParallelHelperKeepsCultureAndOrder()
    {
        var saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            IReadOnlyList<string> results;
            // With flow suppressed the workers don't inherit fr-FR through the execution context,
            // so the comma separator in every result shows ParallelHelper carries the caller's
            // culture itself; results also keep input order.
            using (ExecutionContext.SuppressFlow())
                results = ParallelHelper.ForEach(Enumerable.Range(0, 50), i => (i + 0.5).ToString());
            Assert.Equal(Enumerable.Range(0, 50).Select(i => (i + 0.5).ToString(new CultureInfo("fr-FR"))), results);
            // For covers 0 up to but not including 3 and returns results in index order.
            Assert.Equal(new[] { 0, 2, 4 }, ParallelHelper.For(0, 3, i => i * 2));
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }
    }

    [Fact]
    public async Task SemaphoreEntersReleasesAndCancels()
    {
        using var semaphore = new SemaphoreSlim(1);
        var entered = await semaphore.WaitWithCancellationAsync(CancellationToken.None);
        Assert.Equal(0, semaphore.CurrentCount);
        // With the count at zero, this wait can only end by cancellation after 50 ms.
        using (var cancellation = new CancellationTokenSource(TimeSpan.FromMilliseconds(50)))
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => semaphore.WaitWithCancellationAsync(cancellation.Token));
        // Disposing the handle twice releases once: the count returns to 1, not 2.
        entered.Dispose();
        entered.Dispose();
        Assert.Equal(1, semaphore.CurrentCount);
    }

    [Fact]
    public void MultiThreadEventReleasesItsWaiters()
    {
        var threadEvent = new MultiThreadEvent();
        // Without a release Wait times out and returns false.
        Assert.False(threadEvent.Wait(TimeSpan.FromMilliseconds(10)));
        var waiters = Enumerable.Range(0, 2).Select(_ => Task.Run(() => threadEvent.Wait(TimeSpan.FromSeconds(10)))).ToArray();
        var deadline = DateTime.UtcNow.AddSeconds(5);
        // Release is repeated until both waiters finish or five seconds pass, so the test doesn't
        // rely on one release reaching tasks that may not be waiting yet.
        while (!waiters.All(w => w.IsCompleted) && DateTime.UtcNow < deadline)
        {
            threadEvent.Release();
            Thread.Sleep(10);
        }
        Assert.All(waiters, w => Assert.True(w.IsCompletedSuccessfully && w.Result));
    }
}
