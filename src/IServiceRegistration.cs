/*
 * Registers a contract type against either an implementation type or a ready instance.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface IServiceRegistration
    {
        void RegisterService(Type contractType, Type implementationType);

        void RegisterService(Type contractType, object instance);
    }
}
