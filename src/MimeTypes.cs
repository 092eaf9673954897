namespace FendaVia.Renrivan
{
    /// <summary>
    /// Gets some standard <i>Internet media type</i>. See http://en.wikipedia.org/wiki/Internet_media_type.
    /// </summary>
    public static class MimeTypes
    {
        /// <summary>
        /// The instances are created once at type initialization. Each property returns the same
        /// object every time, which the immutability of MimeType allows.
        /// </summary>
        private static readonly MimeType json=new MimeType("application", "json");
        private static readonly MimeType pdf=new MimeType("application", "pdf");
        /// <summary>
        /// This is the OpenXML spreadsheet type.
        /// </summary>
        private static readonly MimeType excel2007=new MimeType("application", "vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        private static readonly MimeType csv=new MimeType("text", "csv");
        /// <summary>
        /// This is the OpenDocument spreadsheet type.
        /// </summary>
        private static readonly MimeType libreOffice = new MimeType("application", "vnd.oasis.opendocument.spreadsheet");

        /// <summary>
        /// An <i>Internet media type</i> for JSON. http://www.iana.org/assignments/media-types/application/json
        /// </summary>
        public static MimeType Json {get {return json;} }

        /// <summary>
        /// An <i>Internet media type</i> for PDF.
        /// </summary>
        public static MimeType Pdf {get {return pdf;} }

        /// <summary>
        /// An <i>Internet media type</i> for Excel 2007.
        /// </summary>
        public static MimeType Excel2007 {get {return excel2007;} }

        /// <summary>
        /// An <i>Internet media type</i> for CSV.
        /// </summary>
        public static MimeType Csv {get {return csv;} }

        /// <summary>
        /// An <i>Internet media type</i> for OpenDocument spreadsheets (LibreOffice).
        /// </summary>
        public static MimeType LibreOffice { get { return libreOffice; } }
    }
}
