using System;
using System.Globalization;
using System.Threading;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Set a culture for the current thread during the lifetime of this object.
    /// Intended to be used in combination with the using construct.
    /// </summary>
    /// <example>
    /// <code>
    /// using(new ThreadUICultureScope(CultureInfo.InvariantCulture))
    /// {
    /// }
    /// </code>
    /// </example>
    public sealed class ThreadUICultureScope : IDisposable
    {
        /// <summary>
        /// The CultureInfo in effect before entering the using block.
        /// </summary>
        private readonly CultureInfo oldUICulture;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadUICultureScope"/> class.
        /// </summary>
        /// <param name="uiCulture">The UICulture to set.</param>
        public ThreadUICultureScope(CultureInfo uiCulture)
        {
            ValidationHelper.IsNotNull(uiCulture, "uiCulture");
            // Only the UI culture is swapped; CurrentCulture, used for number and date formatting,
            // stays unchanged.
            this.oldUICulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Nested scopes must be disposed in reverse order, or an outer culture is restored too
            // early.
            Thread.CurrentThread.CurrentUICulture = this.oldUICulture;
        }
    }
}
