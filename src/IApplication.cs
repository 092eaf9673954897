/*
 * Application contract that looks up services through TryGetService and exposes its Version.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface IApplication : IServiceProvider
    {
        Version Version { get; }
    }
}
