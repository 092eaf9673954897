/*
 * Builds a web service object, returned untyped, from an IApplication.
 */
namespace FendaVia.Renrivan
{
    public interface IWebServiceFactory
    {
        object Create(IApplication application);
    }
}
