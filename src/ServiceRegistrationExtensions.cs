using System;
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Extension methods for <see cref="IServiceRegistration"/>.
    /// </summary>
    public static class ServiceRegistrationExtensions
    {
        /// <summary>
        /// Registers a service type.
        /// </summary>
        /// <param name="services">The manager to use.</param>
        /// <param name="type">The service type to register.</param>
        public static void RegisterService(this IServiceRegistration services, Type type)
        {
            ValidationHelper.IsNotNull(services, "services");
            ValidationHelper.IsNotNull(type, "type");
            // Registering a type against itself makes the concrete type its own contract.
            services.RegisterService(type, type);
        }

        /// <summary>
        /// Registers a service type.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation-type of the service to register.</typeparam>
        /// <param name="services">The manager to use.</param>
        public static void RegisterService<TImplementation>(this IServiceRegistration services)
        {
            ValidationHelper.IsNotNull(services, "services");
            // No check is made here that TImplementation is a class or an interface; the
            // registration receives it as both contract and implementation.
            services.RegisterService(typeof(TImplementation), typeof(TImplementation));
        }

        /// <summary>
        /// Registers a service.
        /// </summary>
        /// <typeparam name="TContract">The contract-type of the service to register.</typeparam>
        /// <typeparam name="TImplementation">The implementation-type of the service to register.</typeparam>
        /// <param name="services">The manager to use.</param>
        public static void RegisterService<TContract, TImplementation>(this IServiceRegistration services)
            where TImplementation : TContract
        {
            ValidationHelper.IsNotNull(services, "services");

            // The contract must be an interface; registering against a base class throws
            // ArgumentException.
            ValidationHelper.IsTrue<ArgumentException>(typeof(TContract).IsInterface);
            // The generic constraint already guarantees assignability at compile time, so this
            // check can only fail for types the constraint lets through.
            ContractReboot.Requires<ArgumentException>(typeof(TContract).IsAssignableFrom(typeof(TImplementation)));

            services.RegisterService(typeof(TContract), typeof(TImplementation));
        }

        /// <summary>
        /// Registers a service instance.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation-type of the service to register.</typeparam>
        /// <param name="services">The manager to use.</param>
        /// <param name="instance">The implementation instance to register as the singleton for <typeparamref name="TImplementation" />.</param>
        public static void RegisterService<TImplementation>(this IServiceRegistration services, TImplementation instance)
            where TImplementation : class
        {
            ValidationHelper.IsNotNull(services, "services");
            ValidationHelper.IsNotNull(instance, "instance");
            // The instance is registered under its static type TImplementation, not its runtime
            // type, so a subtype instance resolves only through the declared type.
            services.RegisterService(typeof(TImplementation), instance);
        }
    }
}
