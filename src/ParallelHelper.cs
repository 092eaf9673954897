using System.Diagnostics;
using System.Globalization;

namespace FendaVia.Renrivan;

/// <summary>
/// Static helpers that wrap Parallel.For so every worker runs under the caller's CurrentCulture and
/// CurrentUICulture. Results keep source order.
/// </summary>
public static class ParallelHelper
{
    /// <summary>
    /// Gets or sets a value indicating whether parallelism is disabled in debug mode.
    /// Debug mode is enabled when <code>System.Diagnostics.Debugger.IsAttached</code> returns true.
    /// </summary>
    public static bool DisableParallelismInDebugMode { get; set; } = true;

    /// <summary>
    /// Gets the maximum number of concurrent tasks enabled by the default parallel options.
    /// </summary>
    public static int? GetDefaultMaxDegreeOfParallelism()
    {
        // With a debugger attached and the switch on, work runs on one thread so breakpoints are
        // hit in sequence. This never returns null, so the -1 fallback below does not take effect.
        return DisableParallelismInDebugMode && Debugger.IsAttached ? 1 : Environment.ProcessorCount;
    }

    /// <summary>
    /// Gets default options for parallelism methods.
    /// </summary>
    public static ParallelOptions GetDefaultOptions()
    {
        return GetDefaultOptions(CancellationToken.None);
    }

    /// <summary>
    /// Gets default options for parallelism methods.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token that can be used to observe a for cancellation request.</param>
    public static ParallelOptions GetDefaultOptions(CancellationToken cancellationToken)
    {
        int? maxDegreeOfParallelism = GetDefaultMaxDegreeOfParallelism();

        return new ParallelOptions
        {
            MaxDegreeOfParallelism = maxDegreeOfParallelism ?? (-1),
            CancellationToken = cancellationToken
        };
    }

    /// <summary>
    /// Gets a parallel options with the same maximum number of concurrent tasks that the current system processor count.
    /// </summary>
    public static ParallelOptions GetSameProcessorCountOptions()
    {
        return GetSameProcessorCountOptions(CancellationToken.None);
    }

    /// <summary>
    /// Gets a parallel options with the same maximum number of concurrent tasks that the current system processor count,
    /// including the specified <paramref name="cancellationToken"/>.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token that can be used to observe a for cancellation request.</param>
    public static ParallelOptions GetSameProcessorCountOptions(CancellationToken cancellationToken)
    {
        // This gives the same limits as GetDefaultOptions: 1 under a debugger when the switch is
        // on, otherwise the processor count.
        return DisableParallelismInDebugMode && Debugger.IsAttached ? 
            new ParallelOptions
            {
                MaxDegreeOfParallelism = 1,
                CancellationToken = cancellationToken
            }
            : new ParallelOptions
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount,
                CancellationToken = cancellationToken
            };
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for each element in <paramref name="source"/>
    /// using the default options.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements in source.</typeparam>
    /// <param name="source">An enumerable data source.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static void ForEach<TSource>(
        IEnumerable<TSource> source,
        Action<TSource> body)
    {
        ValidationHelper.IsNotNull(source, nameof(source));
        ValidationHelper.IsNotNull(body, nameof(body));

        ForEach(source, GetDefaultOptions(), body);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for each element in <paramref name="source"/>
    /// using the default options.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements in source.</typeparam>
    /// <typeparam name="TResult">The type of the results returned by body.</typeparam>
    /// <param name="source">An enumerable data source.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static IReadOnlyList<TResult> ForEach<TSource, TResult>(
        IEnumerable<TSource> source,
        Func<TSource, TResult> body)
    {
        ValidationHelper.IsNotNull(source, nameof(source));
        ValidationHelper.IsNotNull(body, nameof(body));

        return ForEach(source, GetDefaultOptions(), body);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for each element in <paramref name="source"/>
    /// using the specified <paramref name="parallelOptions"/>.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements in source.</typeparam>
    /// <param name="source">An enumerable data source.</param>
    /// <param name="parallelOptions">The options that configure the operation.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static void ForEach<TSource>(
        IEnumerable<TSource> source,
        ParallelOptions parallelOptions,
        Action<TSource> body)
    {
        ValidationHelper.IsNotNull(source, nameof(source));
        ValidationHelper.IsNotNull(parallelOptions, nameof(parallelOptions));
        ValidationHelper.IsNotNull(body, nameof(body));

        // Action bodies are wrapped into a Func that returns null, so all overloads share the one
        // result-collecting path. The discarded results array still holds one null slot per
        // element.
        var bodyToFuncConverter = new ActionToFuncConverter<TSource>(body);
        ForEach(source, parallelOptions, bodyToFuncConverter.Func);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for each element in <paramref name="source"/>
    /// using the specified <paramref name="parallelOptions"/>.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements in source.</typeparam>
    /// <typeparam name="TResult">The type of the results returned by body.</typeparam>
    /// <param name="source">An enumerable data source.</param>
    /// <param name="parallelOptions">The options that configure the operation.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static IReadOnlyList<TResult> ForEach<TSource, TResult>(
        IEnumerable<TSource> source,
        ParallelOptions parallelOptions,
        Func<TSource, TResult> body)
    {
        ValidationHelper.IsNotNull(source, nameof(source));
        ValidationHelper.IsNotNull(parallelOptions, nameof(parallelOptions));
        ValidationHelper.IsNotNull(body, nameof(body));

        // The source is materialized once so each parallel index reads a stable element. A lazy or
        // single-pass sequence is never enumerated from several threads. An empty source gives an
        // empty result and runs no body.
        IReadOnlyList<TSource> sources = source.ToArray();
        // Each index writes only its own slot, so no locking is needed. The result order matches
        // the source order whatever order the bodies finish in.
        TResult[] results = new TResult[sources.Count];

        var parallelismContext = new ParallelismContext<TSource, TResult>(body, sources, results);
        // Exceptions from bodies surface as an AggregateException from Parallel.For. Cancellation
        // through the options token throws OperationCanceledException.
        Parallel.For(0, sources.Count, parallelOptions, parallelismContext.Execute);

        return results;
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for integers between <paramref name="fromInclusive"/>
    /// and <paramref name="toExclusive"/> using the default options.
    /// </summary>
    /// <param name="fromInclusive">The index of the first element.</param>
    /// <param name="toExclusive">The index of the last element.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static void For(
        int fromInclusive,
        int toExclusive,
        Action<int> body)
    {
        ValidationHelper.IsNotNull(body, nameof(body));

        For(fromInclusive, toExclusive, GetDefaultOptions(), body);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for integers between <paramref name="fromInclusive"/>
    /// and <paramref name="toExclusive"/> using the default options.
    /// </summary>
    /// <typeparam name="TResult">The type of the results returned by body.</typeparam>
    /// <param name="fromInclusive">The index of the first element.</param>
    /// <param name="toExclusive">The index of the last element.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static IReadOnlyList<TResult> For<TResult>(
        int fromInclusive,
        int toExclusive,
        Func<int, TResult> body)
    {
        ValidationHelper.IsNotNull(body, nameof(body));

        return For(fromInclusive, toExclusive, GetDefaultOptions(), body);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for integers between <paramref name="fromInclusive"/>
    /// and <paramref name="toExclusive"/> using the specified <paramref name="parallelOptions"/>.
    /// </summary>
    /// <param name="fromInclusive">The index of the first element.</param>
    /// <param name="toExclusive">The index of the last element.</param>
    /// <param name="parallelOptions">The options that configure the operation.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static void For(
        int fromInclusive,
        int toExclusive,
        ParallelOptions parallelOptions,
        Action<int> body)
    {
        ValidationHelper.IsNotNull(parallelOptions, nameof(parallelOptions));
        ValidationHelper.IsNotNull(body, nameof(body));
        
        // An empty or reversed range is a no-op rather than an error. For example, For(5, 5, ...)
        // and For(7, 3, ...) both do nothing.
        if (fromInclusive >= toExclusive)
        {
            return;
        }

        // The count is computed as an int difference. For example, from -2 to 3 gives 5 items: -2,
        // -1, 0, 1, 2.
        int count = toExclusive - fromInclusive;
        ForEach(Enumerable.Range(fromInclusive, count), parallelOptions, body);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="body"/> parameter in parallel for integers between <paramref name="fromInclusive"/>
    /// and <paramref name="toExclusive"/> using the specified <paramref name="parallelOptions"/>.
    /// </summary>
    /// <typeparam name="TResult">The type of the results returned by body.</typeparam>
    /// <param name="fromInclusive">The index of the first element.</param>
    /// <param name="toExclusive">The index of the last element.</param>
    /// <param name="parallelOptions">The options that configure the operation.</param>
    /// <param name="body">The delegate that is invoked once per element in source.</param>
    public static IReadOnlyList<TResult> For<TResult>(
        int fromInclusive,
        int toExclusive,
        ParallelOptions parallelOptions,
        Func<int, TResult> body)
    {
        ValidationHelper.IsNotNull(parallelOptions, nameof(parallelOptions));
        ValidationHelper.IsNotNull(body, nameof(body));

        // An empty or reversed range returns an empty list without starting any parallel work.
        return fromInclusive >= toExclusive ? Array.Empty<TResult>() :
            ForEach(Enumerable.Range(fromInclusive, toExclusive - fromInclusive), parallelOptions, body);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="actions"/> in parallel.
    /// </summary>
    /// <param name="actions">An array that contains the methods to invoke.</param>
    public static void Invoke(params Action[] actions)
    {
        // Every action must be non-null, because a null delegate would otherwise fail only inside
        // a worker thread.
        ValidationHelper.AllItemsAreNotNull(actions, nameof(actions));

        Invoke(GetDefaultOptions(), actions);
    }

    /// <summary>
    /// Executes actions defined in <paramref name="actions"/> in parallel.
    /// </summary>
    /// <param name="parallelOptions">The options that configure the operation.</param>
    /// <param name="actions">An array that contains the methods to invoke.</param>
    public static void Invoke(ParallelOptions parallelOptions, params Action[] actions)
    {
        ValidationHelper.AllItemsAreNotNull(actions, nameof(actions));

        // The actions run through ForEach, so they inherit the caller's culture and the option
        // limits.
        ForEach(actions, parallelOptions, action => action());
    }

    /// <summary>
    /// Adapts an Action into a Func returning null, so the void overloads can reuse the
    /// result-returning ForEach.
    /// </summary>
    private sealed class ActionToFuncConverter<TSource>
    {
        private readonly Action<TSource> body;

        public ActionToFuncConverter(Action<TSource> body)
        {
            ValidationHelper.IsNotNull(body, nameof(body));
            this.body = body;
        }

        public Func<TSource, object?> Func
        {
            get
            {
                return Method;
            }
        }

        private object? Method(TSource item)
        {
            body(item);
            return null;
        }
    }

    /// <summary>
    /// Holds one parallel run's inputs, outputs and the cultures captured on the calling thread.
    /// </summary>
    private sealed class ParallelismContext<TSource, TResult>
    {
        private readonly Func<TSource, TResult> body;
        private readonly IReadOnlyList<TSource> sources;
        private readonly IList<TResult> results;

        private readonly CultureInfo callerCurrentCulture;
        private readonly CultureInfo callerCurrentUICulture;

        public ParallelismContext(
            Func<TSource, TResult> body,
            IReadOnlyList<TSource> sources,
            IList<TResult> results)
        {
            this.body = body;
            this.sources = sources;
            this.results = results;

            // The culture is captured at construction, which happens on the caller's thread before
            // Parallel.For starts. Thread-pool threads would otherwise use their own culture.
            this.callerCurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            this.callerCurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        }

        public void Execute(int i)
        {
            // The worker's own cultures are saved so the finally block can restore them. Without
            // this, a pooled thread would keep the caller's culture for unrelated later work.
            CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            CultureInfo currentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            System.Threading.Thread.CurrentThread.CurrentCulture = this.callerCurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = this.callerCurrentUICulture;

            try
            {
                this.results[i] = this.body(this.sources[i]);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = currentUICulture;
            }
        }
    }
}
