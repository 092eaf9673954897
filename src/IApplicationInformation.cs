/*
 * Read-only descriptive details of an application: company, product, title and version.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface IApplicationInformation
    {
        string Company { get; }
        string Product { get; }
        string Title { get; }
        Version Version { get; }
    }
}
