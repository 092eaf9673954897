namespace FendaVia.Renrivan
{
    public interface IWebServiceHostFactory
    {
        /// <summary>
        /// Create a web service host instance instrumented with the service implementation.
        /// </summary>
        IWebServiceHost Create(object service);
    }
}
