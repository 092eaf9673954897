/*
 * String constants shared inside the assembly: data-contract XML namespaces and a deprecation
 * warning text.
 */
namespace FendaVia.Renrivan
{
    internal static class RenrivanConstants
    {
        /// <summary>
        /// As a const it is compiled into every attribute that uses it.
        /// </summary>
        public const string RenrivanXmlNamespace = "http://schemas.fendavia.com/renrivan/1.0.0";

        public const string RenrivanServiceXmlNamespace = "http://schemas.fendavia.com/renrivan/services/1.0.0";

        public const string DeprecationSingletonWarning = 
            "Do not use singleton instances. It is recommended to inject the instance through dependency injection. " +
            "This singleton will be removed in the next versions of RENRIVAN";
    }
}
