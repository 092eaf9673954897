namespace FendaVia.Renrivan.Data.Text
{
    /// <summary>
    /// Implementación de las configuraciones del lector de texto de formatos delimitados.
    /// </summary>
    public sealed class TextDataReaderSettings : ITextDataReaderSettings
    {
        /// <summary>
        /// El carácter que delimita el formato CSV.
        /// </summary>
        public const string CsvFieldSeparator = ",";

        #region Constructors

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="TextDataReaderSettings"/>.
        /// </summary>
        public TextDataReaderSettings()
        {
            // The default separator is a comma; the obsolete constructor sets a semicolon instead.
            this.FieldSeparator = TextDataReaderSettings.CsvFieldSeparator;
            // With this default, a field is null only when its text is exactly NULL.
            this.NullValue = "NULL";
            // A null format makes GetDateTime use a flexible invariant-culture parse.
            this.DateTimeFormat = null;
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="TextDataReaderSettings" />.
        /// </summary>
        /// <param name="textDataReaderSettings">Configuraciones para el lector de formato de texto.</param>
        public TextDataReaderSettings(ITextDataReaderSettings textDataReaderSettings)
        {
            ValidationHelper.IsNotNull(textDataReaderSettings, nameof(textDataReaderSettings));

            // Copies every setting, so a reader holding this copy is unaffected by later changes
            // to the source object.
            this.FieldSeparator = textDataReaderSettings.FieldSeparator;
            this.NullValue = textDataReaderSettings.NullValue;
            this.DateTimeFormat = textDataReaderSettings.DateTimeFormat;
            this.ContainsHeader = textDataReaderSettings.ContainsHeader;
            // StartLine defaults to 0, which reads from the first line after any header.
            this.StartLine = textDataReaderSettings.StartLine;
        }

        #endregion // Constructors

        #region ITextDataReaderSettings Members

        /// <summary>
        /// Obtiene o especifica el carácter para realizar la separación entre columnas.
        /// </summary>
        /// <value>El carácter.</value>
        public string FieldSeparator
        {
            get; set;
        }

        /// <summary>
        /// Obtiene o especifica valor a partir del cual un campo se considera nulo. 
        /// </summary>
        /// <value>El valor.</value>
        public string NullValue
        {
            get;
            set;
        }

        /// <summary>
        /// Obtiene o especifica si el elemento que se va realizar la lectura posee encabezado.
        /// </summary>
        /// <value><b>true</b>, si el elemento posee encabezado; de lo contrario, <b>false</b>.</value>
        public bool ContainsHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Obtiene o especifica el formato que utilizaran las fechas para las columnas.
        /// </summary>
        /// <value>El formato.</value>
        public string DateTimeFormat
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Obtiene o especifica la línea a partir de la cual se realizará la lectura.
        /// </summary>
        public int StartLine { get; set; }
    }
}
