namespace FendaVia.Renrivan
{
    /// <summary>
    /// Data contract namespaces of the serialized service types.
    /// </summary>
    internal static class KnownNamespace
    {
        /// <summary>
        /// The services namespace; changing it breaks existing serialized data.
        /// </summary>
        public const string Em2SchemasUri = RenrivanConstants.RenrivanServiceXmlNamespace;
    }
}
