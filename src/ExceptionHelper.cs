using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Creates the exceptions that the library throws in several places.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// Creates the exception thrown when a disposed object is used.
        /// </summary>
        /// <param name="instance">The disposed object.</param>
        public static ObjectDisposedException CreateObjectDisposed(object instance)
        {
            return new ObjectDisposedException(instance.GetType().FullName);
        }
    }
}
