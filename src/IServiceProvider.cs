/*
 * Looks up a service by Type. It is separate from System.IServiceProvider despite the shared name.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface IServiceProvider
    {
        object TryGetService(Type serviceType);
    }
}
