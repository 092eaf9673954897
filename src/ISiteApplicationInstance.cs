namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents an instance of a site application. This interface extends the <see cref="IApplication"/>
    /// interface by adding the <see cref="SiteApplication"/>.
    /// </summary>
    public interface ISiteApplicationInstance : IApplication
    {
        /// <summary>
        /// Gets the instance of the site application static data.
        /// </summary>
        SiteApplication Site { get; }
    }
}
