using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Provides a disposable context that can be used for tracing.
    /// </summary>
    public sealed class LogicalOperationScope:IDisposable
    {
        private readonly string previousName;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalOperationScope"/> class.
        /// </summary>
        /// <param name="name">The name of the logical operation scope.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty -or- <paramref name="name"/> is composed only
        /// of white spaces.</exception>
       public LogicalOperationScope(string name)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");

            // This records the top of the correlation stack. If the same name is already on top,
            // nothing is pushed, so nesting a scope inside one of the same name adds no level.
            previousName=GetCurrentLogicalOperation();
            if (previousName!=name)
                Trace.CorrelationManager.StartLogicalOperation(name);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged resources. The unmanaged resources are the trace correlation scopes.
        /// </summary>
        /// <seealso cref="CorrelationManager.StartLogicalOperation(object)"/>
        public void Dispose()
        {
            // The operation is popped only if the top differs from what was seen at construction.
            // A scope that skipped its push therefore also skips the pop.
            if (previousName!=GetCurrentLogicalOperation())
                Trace.CorrelationManager.StopLogicalOperation();

            GC.SuppressFinalize(this);
        }

        #endregion

        private static string GetCurrentLogicalOperation()
        {
            // Non-string entries on the stack are read as null.
            if (Trace.CorrelationManager.LogicalOperationStack.Count>0)
                return Trace.CorrelationManager.LogicalOperationStack.Peek() as string;
            return null;
        }
    }
}
