namespace FendaVia.Renrivan.Data.Text
{
    /// <summary>
    /// Configuración de los lectores de texto con delimitadores de columnas.
    /// </summary>
    public interface ITextDataReaderSettings
    {
        /// <summary>
        /// Obtiene o especifica el carácter para realizar la separación entre columnas.
        /// </summary>
        /// <value>El carácter.</value>
        string FieldSeparator { get; }

        /// <summary>
        /// Obtiene o especifica valor a partir del cual un campo se considera nulo. 
        /// </summary>
        /// <value>El valor.</value>
        string NullValue { get; }

        /// <summary>
        /// Obtiene o especifica si el elemento que se va realizar la lectura posee encabezado.
        /// </summary>
        /// <value><b>true</b>, si el elemento posee encabezado; de lo contrario, <b>false</b>.</value>
        bool ContainsHeader { get; }

        /// <summary>
        /// Obtiene o especifica el formato que utilizaran las fechas para las columnas.
        /// </summary>
        /// <value>El formato.</value>
        string DateTimeFormat { get; }

        /// <summary>
        /// Obtiene la línea a partir de la cual se realizará la lectura.
        /// </summary>
        int StartLine { get; }
    }
}
