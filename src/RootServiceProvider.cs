using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Service provider that calls the root service provider
    /// </summary>
    public class RootServiceProvider: IRootServiceProvider
    {
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceProvider">Service provider</param>
        public RootServiceProvider(IServiceProvider serviceProvider)
        {
            // The provider is stored as given and every request is passed straight on to it.
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Gets a service of a specific type
        /// </summary>
        /// <param name="serviceType">Service type</param>
        public object GetService(Type serviceType)
        {
            return serviceProvider.GetService(serviceType);
        }
    }
}
