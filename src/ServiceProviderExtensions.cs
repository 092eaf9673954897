using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Extended methods for <see cref="IServiceProvider"/>.
    /// </summary>
    public static class ServiceProviderExtensions
    {
        /// <summary>
        /// Gets a service instance.
        /// </summary>
        /// <typeparam name="TService">The type of the service to get.</typeparam>
        /// <param name="provider">The service provider to use.</param>
        /// <returns>The service.</returns>
        public static TService GetService<TService>(this IServiceProvider provider)
            where TService : class
        {
            ValidationHelper.IsNotNull(provider, "provider");
            ValidationHelper.IsFalse<ArgumentException>(typeof(TService).IsValueType);

            // The cast cannot fail for a type mismatch because the lookup is keyed by
            // typeof(TService).
            return (TService)GetService(provider, typeof(TService));
        }

        /// <summary>
        /// Gets a service instance.
        /// </summary>
        /// <param name="provider">The service provider to use.</param>
        /// <param name="serviceType">The type of the service to get.</param>
        /// <returns>The service.</returns>
        public static object GetService(this IServiceProvider provider, Type serviceType)
        {
            ValidationHelper.IsNotNull(provider, "provider");
            ValidationHelper.IsFalse<ArgumentException>(serviceType.IsValueType, "IsValueType");

            // A missing service is reported as null by TryGetService and turned into an exception
            // below.
            object service = provider.TryGetService(serviceType);
            if (service == null)
            {
                throw new InvalidOperationException(CommonResources.ServiceDoesNotExist.FormatCurrentCulture(serviceType));
            }

            // An array service with no elements counts as absent, so resolving a service list
            // never returns an empty array.
            if (serviceType.IsArray && ((Array)service).Length == 0)
            {
                throw new InvalidOperationException(CommonResources.ServiceDoesNotExist.FormatCurrentCulture(serviceType));
            }

            return service;
        }

        /// <summary>
        /// Gets a service instance.
        /// </summary>
        /// <typeparam name="TService">The type of the service to get.</typeparam>
        /// <param name="provider">The service provider to use.</param>
        /// <returns>The service, or <code>null</code> if it could not be obtained.</returns>
        public static TService TryGetService<TService>(this IServiceProvider provider)
            where TService : class
        {
            ValidationHelper.IsNotNull(provider, "provider");
            ValidationHelper.IsFalse<ArgumentException>(typeof(TService).IsValueType);

            // Unlike GetService, this returns null when the service is absent and never throws for
            // it.
            return (TService)provider.TryGetService(typeof(TService));
        }
    }
}
