/*
 * Disposable host exposing its Uri addresses as a read-only collection, with Start and Stop.
 */
using System;
using System.Collections.ObjectModel;

namespace FendaVia.Renrivan
{
    public interface IWebServiceHost : IDisposable
    {
        ReadOnlyCollection<Uri> Addresses { get; }

        void Start();

        void Stop();
    }
}
