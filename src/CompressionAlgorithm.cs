namespace FendaVia.Renrivan
{
    /// <summary>
    /// Zero value algorithms (defined this way) are produced by older versions that did not specify the actual
    /// algorithm. Therefore zero must be the default value for this enumeration.
    /// </summary>
    public enum CompressionAlgorithm : byte
    {
        /// <summary>
        /// Zero is the default, so data that does not state an algorithm reads as Zip.
        /// </summary>
        Zip = 0
    }
}
