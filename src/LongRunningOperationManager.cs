using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents a manager for starting and managing long running operations.
    /// </summary>
    public sealed class LongRunningOperationManager:IDisposable
    {
        /// <summary>
        /// The options are frozen in the constructor, so Timeout and TraceSource keep the values
        /// seen when the manager was created.
        /// </summary>
        private readonly LongRunningOperationManagerOptions options;
        /// <summary>
        /// Operations waiting to be collected. The list is shared between callers of Execute and
        /// Wait, so every access locks it. Null means the manager is disposed.
        /// </summary>
        private IList<LongRunningOperationTask> tasks;

        /// <summary>
        /// Constructs a manager for starting and managing long running operations.
        /// </summary>
        /// <param name="options">The options on how the manager behaves.</param>
        /// <exception cref="ArgumentNullException"><paramref name="options"/> is <see langword="null"/>.</exception>
        public LongRunningOperationManager(LongRunningOperationManagerOptions options)
        {
            ValidationHelper.IsNotNull(options, "options");

            // Freezing changes the caller's own options object. Any later set on it throws
            // InvalidOperationException.
            options.Freeze();
            this.options=options;

            tasks=new List<LongRunningOperationTask>();
        }

        /// <summary>
        /// Executes the specified method without returning any result.
        /// </summary>
        /// <param name="body">Method to execute.</param>
        /// <returns>The long running operation associated to the method.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="body"/> is <see langword="null"/>.</exception>
        /// <exception cref="ObjectDisposedException">Method called after the object has been disposed.</exception>
        /// <seealso cref="LongRunningOperation"/>
        public LongRunningOperation Execute(Action<ILongRunningOperationContext> body)
        {
            ValidationHelper.IsNotNull(body, "body");

            // The action is wrapped into a function that returns null. A completed action
            // therefore reports Succeed with a null Result. The disposed check happens in the
            // overload called here.
            return Execute(ActionToFunc.Create(body));
        }

        /// <summary>
        /// Executes the specified function.
        /// </summary>
        /// <param name="body">Function to execute.</param>
        /// <returns>The long running operation associated to the function.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="body"/> is <see langword="null"/>.</exception>
        /// <exception cref="ObjectDisposedException">Method called after the object has been disposed.</exception>
        /// <seealso cref="LongRunningOperation"/>
        public LongRunningOperation Execute(Func<ILongRunningOperationContext, object> body)
        {
            ValidationHelper.IsNotNull(body, "body");

            // This check runs before the task is built, because the task constructor starts the
            // body immediately.
            CheckObjectState();

            // The body is already running once this returns. Execute never waits for it.
            LongRunningOperationTask task=new LongRunningOperationTask(this, body);
            lock (tasks)
                tasks.Add(task);
            return task.Operation;
        }

        /// <summary>
        /// Waits the completion of a long running operation.
        /// </summary>
        /// <param name="id">
        /// The <see cref="Guid"/> that locates the <see cref="LongRunningOperation"/> object in the
        /// <see cref="LongRunningOperationManager"/> object.
        /// </param>
        /// <returns>The results of the associated method or delegate.</returns>
        /// <exception cref="ArgumentException"><paramref name="id"/> is <see cref="Guid.Empty"/>.</exception>
        /// <exception cref="ObjectDisposedException">Method called after the object has been disposed.</exception>
        /// <exception cref="LongRunningOperationNotFoundException">The long running operation was not found.</exception>
        /// <seealso cref="LongRunningOperation"/>
        public LongRunningOperationResults Wait(Guid id)
        {
            ValidationHelper.IsValidId(id, "id");
            CheckObjectState();

            LongRunningOperationTask task;
            lock (tasks)
            {
                // IDs come from Guid.NewGuid, so at most one entry matches.
                task=tasks.SingleOrDefault(delegate(LongRunningOperationTask t) {return t.Operation.Id==id;});
                if (task==null)
                    throw new LongRunningOperationNotFoundException(
                        StringHelper.FormatCurrentUICulture(CommonResources.LongRunningOperationNotFound, id));
            }

            // Wait also returns early when a progress report arrives. An unfinished operation
            // gives an InProgress snapshot with the latest progress. The task stays in the list,
            // so the caller can call Wait again with the same ID.
            if (!task.Wait(options.Timeout))
                return new LongRunningOperationResults(LongRunningOperationState.InProgress, null, null,
                    new LongRunningOperationProgress(task.ProgressValue, task.ProgressOperation));
            // An entry is removed only once it has finished. Results can therefore be collected
            // once. A second Wait for the same ID throws LongRunningOperationNotFoundException.
            lock (tasks)
                tasks.Remove(task);

            try
            {
                // The exception is checked before the result. A body that threw never assigned
                // result, so Failed always carries a null Result.
                if (task.Exception!=null)
                    return new LongRunningOperationResults(LongRunningOperationState.Failed, null, task.Exception,
                        new LongRunningOperationProgress(task.ProgressValue, task.ProgressOperation));

                return new LongRunningOperationResults(LongRunningOperationState.Succeed, task.Result, null,
                    new LongRunningOperationProgress(task.ProgressValue, task.ProgressOperation));

            }
            finally
            {
                // Disposal is in a finally block, so the task, its continuation and the event are
                // released even if building the results throws.
                task.Dispose();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged resources. The unmanaged resources are the threads or tasks associated to each long running
        /// operation. This method can be called multiple times. Any call after the first don't have any effect.
        /// </summary>
        public void Dispose()
        {
            // Setting the field to null marks the manager as disposed, which CheckObjectState
            // tests. The null check lets Dispose be called again without effect.
            if (tasks!=null)
            {
                tasks.Dispose();
                tasks=null;
            }
        }

        #endregion

        private void CheckObjectState()
        {
            if (tasks==null)
                throw new ObjectDisposedException(GetType().FullName);
        }

        /// <summary>
        /// There is one instance per Execute call. It starts the body on construction, and its
        /// event is set by each progress report and once more when the body ends.
        /// </summary>
        private sealed class LongRunningOperationTask:IDisposable
        {
            private readonly LongRunningOperation operation;
            private readonly LongRunningOperationContext context;
            private readonly Func<LongRunningOperationContext, object> body;
            private readonly LongRunningOperationManager manager;
            /// <summary>
            /// The progress object passed to the body. Its Report method wakes Wait.
            /// </summary>
            private readonly ReportProgress reportProgress;
            private Task task;
            private Task endOfTask;
            private object result;

            /// <summary>
            /// Culture which should be switched to when the task is running.
            /// When the task is done, the culture is switched back to old culture
            /// </summary>
            private readonly System.Globalization.CultureInfo culture;

            /// <summary>
            /// The same as culture
            /// </summary>
            private readonly System.Globalization.CultureInfo uiCulture;

            /// <summary>
            /// A principal context to use in the worker thread
            /// </summary>
            private readonly IPrincipal principalContext;

            /// <summary>
            /// This event wakes Wait on a progress report or at completion. The two timestamps
            /// below tell whether a report arrived since the previous Wait.
            /// </summary>
            private AutoResetEvent progressEvent;
            private DateTime lastProgressEventChanges;
            private DateTime lastWaitQuery;

            /// <summary>
            /// Constructs a long running operation task for the specified manager.
            /// </summary>
            /// <param name="manager">The long running operation associated to the long running operation task.</param>
            /// <param name="body">The method or delegate that is executed.</param>
            /// <exception cref="ArgumentNullException">One of its parameters is <see langword="null"/>.</exception>
            public LongRunningOperationTask(LongRunningOperationManager manager, Func<LongRunningOperationContext, Object> body)
            {
                ValidationHelper.IsNotNull(manager, "manager");
                ValidationHelper.IsNotNull(body, "body");

                this.manager=manager;
                this.body=body;

                progressEvent=new AutoResetEvent(false);
                lastProgressEventChanges=DateTime.Now;
                lastWaitQuery=lastProgressEventChanges;

                reportProgress=new ReportProgress(this);
                context=new LongRunningOperationContext(reportProgress);

                // The principal and cultures are captured on the calling thread. Execute applies
                // them on the worker thread, so the body formats and authorizes as the caller
                // would.
                principalContext = Thread.CurrentPrincipal;
                culture = Thread.CurrentThread.CurrentCulture;
                uiCulture = Thread.CurrentThread.CurrentUICulture;

                // LongRunning asks the scheduler for a dedicated thread instead of a pool thread,
                // because the body may block for a long time.
                task=Task.Factory.StartNew(Execute, TaskCreationOptions.LongRunning );

                // The continuation runs whether the body returned or threw. This ensures a blocked
                // Wait is released at the end.
                endOfTask=task.ContinueWith(OnEndTask);

                operation=new LongRunningOperation(System.Guid.NewGuid());
            }

            /// <summary>
            /// Gets the long running operation associated to the long running operation task.
            /// </summary>
            /// <value>The long running operation associated to the long running operation task.</value>
            public LongRunningOperation Operation {get {return operation;} }

            /// <summary>
            /// Gets the results of the associated method or delegate.
            /// </summary>
            /// <value>The results of the associated method or delegate.</value>
            public Object Result {get {return result;} }

            /// <summary>
            /// Gets the exception origined an error of the associated method or delegate.
            /// </summary>
            /// <value>The exception origined an error of the associated method or delegate.</value>
            public Exception Exception
            {
                get
                {
                    // Task.Exception is an AggregateException wrapper. The inner exception is the
                    // one the body threw.
                    if (task.Exception!=null)
                        return task.Exception.InnerException;
                    return null;
                }
            }

            /// <summary>
            /// Gets the progress value of the long running operation.
            /// </summary>
            /// <value>A decimal with a value between 0 and 1, that indicates the progress of the long running operation.</value>
            public decimal ProgressValue {get {return reportProgress.Value;} }

            /// <summary>
            /// Gets a text for the progress operation.
            /// </summary>
            /// <value>The text for the progress operation.</value>
            public String ProgressOperation {get {return reportProgress.Operation;} }

            /// <summary>
            /// Waits the end of the long running operation task.
            /// </summary>
            /// <param name="timeout">The amount of time after which the method should return.</param> 
            /// <returns>
            /// <see langword="true"/> if the end of the long running operation task sent the signal in time;
            /// <see langword="false"/> if the method was returned because of a timeout.
            /// </returns>
            public bool Wait(TimeSpan timeout)
            {
                // A report arrived after the previous Wait. The call returns at once without
                // blocking, and resets the event because this report is now consumed. It usually
                // returns false, giving the caller fresh progress.
                if (lastProgressEventChanges>lastWaitQuery)
                {
                    lastWaitQuery=lastProgressEventChanges;
                    progressEvent.Reset();
                    return task.IsCompleted;
                }//if (lastProgressEventChanges>lastWaitQuery)


                // This blocks until a report, completion or timeout. The result of WaitOne is
                // ignored, and only task.IsCompleted decides the answer.
                progressEvent.WaitOne(timeout);
                lastWaitQuery=DateTime.Now;
                return task.IsCompleted;
            }

            #region IDisposable Members

            /// <summary>
            /// Releases unmanaged resources. The attached task is synchronized before releasing its resources.
            /// </summary>
            public void Dispose()
            {
                // The null check makes Dispose repeatable.
                if (endOfTask!=null)
                {
                    // Waiting for the continuation first ensures OnEndTask never sets an event
                    // that has already been disposed.
                    endOfTask.Wait();

                    task.Dispose();
                    task=null;

                    progressEvent.Dispose();
                    progressEvent=null;

                    endOfTask.Dispose();
                    endOfTask=null;
                }//if (endOfTask!=null)
            }

            #endregion

            private void Execute()
            {
                // The captured caller context is applied before the body runs on the worker
                // thread.
                Thread.CurrentPrincipal = principalContext;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Thread.CurrentThread.CurrentCulture = culture;

                try
                {
                    result=body(context);
                }
                catch (Exception exception)
                {
                    // The exception is traced, then rethrown so the task faults and the Exception
                    // property can expose it.
                    manager.options.TraceSource.TraceException(exception);
                    throw;
                }
            }

            private void OnEndTask(Task task)
            {
                // This is the final signal. It releases a Wait blocked on the event even when no
                // report was made.
                progressEvent.Set();
            }

            private sealed class ReportProgress:Renrivan.Progress
            {
                private readonly LongRunningOperationTask task;

                /// <summary>
                /// Constructs a progress report for the specified task.
                /// </summary>
                /// <param name="task">The task for which the progress information is reported.</param>
                /// <exception cref="ArgumentNullException"><paramref name="task"/> is <see langword="null"/>.</exception>
                public ReportProgress(LongRunningOperationTask task)
                {
                    ValidationHelper.IsNotNull(task, "task");

                    this.task=task;
                }

                #region Progress Members

                /// <summary>
                /// Reports a progress change.
                /// </summary>
                /// <param name="value">
                /// A decimal number that range from <see cref="Decimal.Zero"/> to <see cref="Decimal.One"/> or <see langword="null"/> if the solution
                /// to a problem is a slow or a long task, this number is not necessary.
                /// </param>
                /// <param name="operation">
                /// A textual description of the current step or node of a calculation tree or step.
                /// </param>
                public override void Report(decimal? value, String operation)
                {
                    // The base call runs before the timestamp and the signal. A Wait that wakes
                    // then reads this report through ProgressValue and ProgressOperation.
                    base.Report(value, operation);
                    task.lastProgressEventChanges=DateTime.Now;
                    task.progressEvent.Set();
                }

                #endregion
            }
        }

        /// <summary>
        /// This adapter lets both Execute overloads share one path. The wrapped action always
        /// yields null.
        /// </summary>
        private sealed class ActionToFunc
        {
            private readonly Action<ILongRunningOperationContext> body;

            private ActionToFunc(Action<ILongRunningOperationContext> body)
            {
                ValidationHelper.IsNotNull(body, "body");

                this.body=body;
            }

            public static Func<ILongRunningOperationContext, Object> Create(Action<ILongRunningOperationContext> body)
            {
                ValidationHelper.IsNotNull(body, "body");

                return new ActionToFunc(body).Body;
            }
            
            private Object Body(ILongRunningOperationContext context)
            {
                body(context);
                return null;
            }
        }
    }
}
