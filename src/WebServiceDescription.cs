namespace FendaVia.Renrivan
{
    /// <summary>
    /// Describes a web service.
    /// </summary>
    public sealed class WebServiceDescription
    {
        /// <summary>
        /// The service factory.
        /// </summary>
        private readonly IWebServiceFactory factory;

        /// <summary>
        /// The service host factory.
        /// </summary>
        private readonly IWebServiceHostFactory hostFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceDescription"/> class.
        /// </summary>
        /// <param name="factory">The service factory.</param>
        /// <param name="hostFactory">The service host factory.</param>
        public WebServiceDescription(IWebServiceFactory factory, IWebServiceHostFactory hostFactory)
        {
            // Both factories are required; a description never holds a null factory.
            ValidationHelper.IsNotNull(factory, nameof(factory));
            ValidationHelper.IsNotNull(hostFactory, nameof(hostFactory));

            this.factory = factory;
            this.hostFactory = hostFactory;
        }

        /// <summary>
        /// Gets the service factory.
        /// </summary>
        public IWebServiceFactory Factory
        {
            get { return factory; }
        }

        /// <summary>
        /// Gets the service host factory.
        /// </summary>
        public IWebServiceHostFactory HostFactory
        {
            get { return hostFactory; }
        }
    }
}
