namespace FendaVia.Renrivan
{
    /// <summary>
    /// A <see cref="System.IServiceProvider"/> that serves the services of the root provider.
    /// </summary>
    public interface IRootServiceProvider : System.IServiceProvider
    {
    }
}
