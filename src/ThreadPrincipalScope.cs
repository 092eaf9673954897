using System;
using System.Security.Principal;
using System.Threading;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Set a principal for the current thread during the lifetime of this object.
    /// Intended to be used in combination with the using construct.
    /// </summary>
    public sealed class ThreadPrincipalScope : IDisposable
    {
        /// <summary>
        /// The IPrincipal in effect before entering the using block.
        /// </summary>
        private readonly IPrincipal oldPrincipal;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPrincipalScope"/> class.
        /// </summary>
        /// <param name="principal">The principal to set.</param>
        public ThreadPrincipalScope(IPrincipal principal)
        {
            ValidationHelper.IsNotNull(principal, "principal");
            // The previous principal is captured first so Dispose can restore it even if it was
            // null.
            this.oldPrincipal = Thread.CurrentPrincipal;
            Thread.CurrentPrincipal = principal;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Restoration applies to the thread running Dispose; disposing on a different thread
            // after an await restores the wrong thread.
            Thread.CurrentPrincipal = this.oldPrincipal;
        }
    }
}
