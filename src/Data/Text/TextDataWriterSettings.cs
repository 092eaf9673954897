namespace FendaVia.Renrivan.Data.Text
{
    /// <summary>
    /// Configuraciones para el escritor de texto.
    /// </summary>
    public sealed class TextDataWriterSettings
    {
        /// <summary>
        /// El carácter que delimita el formato CSV.
        /// </summary>
        public const string CsvFieldSeparator = ",";

        /// <summary>
        /// El carácter que delimita el formato.
        /// </summary>
        private string fieldSeparator;

        /// <summary>
        /// El formato de la fecha.
        /// </summary>
        private string dateTimeFormat;

        /// <summary>
        /// El valor que representa un campo nulo.
        /// </summary>
        private string nullValue;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="TextDataWriterSettings"/>.
        /// </summary>
        public TextDataWriterSettings()
        {
            this.fieldSeparator = TextDataWriterSettings.CsvFieldSeparator;
            // By default a null is written as an empty field, unlike the reader's default marker
            // NULL.
            this.nullValue = string.Empty;
            // ISO 8601 by default, so the dates written do not depend on culture.
            this.dateTimeFormat = DateTimeHelper.Iso8601Format;
        }

        /// <summary>
        /// Obtiene o especifica el carácter para realizar la separación entre columnas.
        /// </summary>
        /// <value>El carácter.</value>
        /// <exception cref="System.ArgumentException">value was null or whitespace.</exception>
        public string FieldSeparator
        {
            get
            {
                return this.fieldSeparator;
            }

            set
            {
                // Null and whitespace separators are refused, so a record always has a visible
                // separator.
                ValidationHelper.IsNotNullOrWhiteSpace(value, nameof(value));
                this.fieldSeparator = value;
            }
        }

        /// <summary>
        /// Obtiene o especifica valor a partir del cual un campo se considera nulo. 
        /// </summary>
        /// <value>El valor.</value>
        /// <exception cref="System.ArgumentNullException">value was null.</exception>
        public string NullValue
        {
            get
            {
                return this.nullValue;
            }

            set
            {
                // An empty string is allowed here; only null is refused.
                ValidationHelper.IsNotNull(value, nameof(value));
                this.nullValue = value;
            }
        }

        /// <summary>
        /// Obtiene o especifica si el elemento que se va realizar la lectura posee encabezado.
        /// </summary>
        /// <value><b>true</b>, si el elemento posee encabezado; de lo contrario, <b>false</b>.</value>
        public bool ContainsHeader { get; set; }

        /// <summary>
        /// Obtiene o especifica el formato que utilizaran las fechas para las columnas.
        /// </summary>
        /// <value>El formato.</value>
        public string DateTimeFormat
        {
            get
            {
                return this.dateTimeFormat;
            }

            set
            {
                // A blank format is refused, so every date is written with an explicit format.
                ValidationHelper.IsNotNullOrWhiteSpace(value, nameof(value));
                this.dateTimeFormat = value;
            }
        }
    }
}
