/*
 * Registers named modules, either by type or by an existing instance.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface IModularApplicationConfiguration
    {
        void RegisterModule(string name, Type type);
        
        void RegisterModule(string name, object instance);
    }
}
