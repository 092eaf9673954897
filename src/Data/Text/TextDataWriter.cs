using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace FendaVia.Renrivan.Data.Text
{
    /// <summary>
    /// Permite almacenar información en texto utilizando delimitadores para los formatos.
    /// </summary>
    public sealed class TextDataWriter
    {
        #region Fields

        /// <summary>
        /// El escritor de texto.
        /// </summary>
        private readonly TextWriter textWriter;

        /// <summary>
        /// Los nombres de las columnas.
        /// </summary>
        private readonly IReadOnlyList<string> fieldNames;

        /// <summary>
        /// Las configuraciones del escritor de texto.
        /// </summary>
        private readonly TextDataWriterSettings settings;

        /// <summary>
        /// El registro actual.
        /// </summary>
        private readonly string[] dataRecord;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="TextDataWriter"/>.
        /// </summary>
        /// <param name="textWriter">El escritor de texto.</param>
        /// <param name="fieldNames">Los nombres de las columnas.</param>
        /// <param name="settings">Las configuraciones del escritor de texto.</param>
        public TextDataWriter(TextWriter textWriter, IReadOnlyList<string> fieldNames, TextDataWriterSettings settings)
        {
            ValidationHelper.IsNotNull(textWriter, nameof(textWriter));
            ValidationHelper.IsNotNull(settings, nameof(settings));
            ValidationHelper.IsNotNull(fieldNames, nameof(fieldNames));
            // At least one column is required; Write reads dataRecord[0] unconditionally.
            System.Diagnostics.Contracts.ContractReboot.Requires<ArgumentException>(fieldNames.Count > 0);
            // Blank names are rejected because the name-based setters look columns up by exact
            // name.
            System.Diagnostics.Contracts.ContractReboot.Requires<ArgumentException>(System.Diagnostics.Contracts.ContractReboot.ForAll(fieldNames, item => !StringHelper.IsNullOrWhiteSpace(item)));

            this.textWriter = textWriter;
            this.fieldNames = fieldNames;
            this.settings = settings;

            // The record keeps its values between Write calls, so a column not set again repeats
            // its last value.
            this.dataRecord = new string[this.fieldNames.Count];

            if (this.settings.ContainsHeader)
            {
                // The header is written at construction, before any record, and names are written
                // without quoting.
                this.Write(this.fieldNames);
            }
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Permite escribir el registro actual.
        /// </summary>
        public void Write() => this.Write(this.dataRecord);

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando el nombre de la columna.
        /// </summary>
        /// <param name="fieldName">El nombre de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteDateTime(string fieldName, DateTime? value)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fieldName, nameof(fieldName));
            var index = this.GetOrdinalInternal(fieldName);

            this.WriteDateTime(index, value);
        }

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando la posición de la columna plana.
        /// </summary>
        /// <param name="i">El número de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteDateTime(int i, DateTime? value)
        {
            // Only the lower bound is checked; an index at or past the column count throws
            // IndexOutOfRangeException from the array.
            ValidationHelper.IsGreaterOrEqualThan(i, 0);
            if (value.HasValue)
            {
                // Dates use the settings' format with the invariant culture, by default ISO 8601.
                this.dataRecord[i] = value.Value.ToString(this.settings.DateTimeFormat, CultureInfo.InvariantCulture);
            }
            else
            {
                // With the default NullValue a null is written as an empty field.
                this.dataRecord[i] = this.settings.NullValue;
            }
        }

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando el nombre de la columna.
        /// </summary>
        /// <param name="fieldName">El nombre de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteDouble(string fieldName, double? value)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fieldName, nameof(fieldName));
            var index = this.GetOrdinalInternal(fieldName);

            this.WriteDouble(index, value);
        }

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando la posición de la columna plana.
        /// </summary>
        /// <param name="i">El número de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteDouble(int i, double? value)
        {
            ValidationHelper.IsGreaterOrEqualThan(i, 0);
            if (value.HasValue)
            {
                // Invariant culture keeps the decimal point as a dot whatever the thread culture
                // is.
                this.dataRecord[i] = value.Value.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                this.dataRecord[i] = this.settings.NullValue;
            }
        }

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando el nombre de la columna.
        /// </summary>
        /// <param name="fieldName">El nombre de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteInt32(string fieldName, int? value)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fieldName, nameof(fieldName));
            var index = this.GetOrdinalInternal(fieldName);

            this.WriteInt32(index, value);
        }

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando la posición de la columna plana.
        /// </summary>
        /// <param name="i">El número de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteInt32(int i, int? value)
        {
            ValidationHelper.IsGreaterOrEqualThan(i, 0);
            if (value.HasValue)
            {
                this.dataRecord[i] = value.Value.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                this.dataRecord[i] = this.settings.NullValue;
            }
        }

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando el nombre de la columna.
        /// </summary>
        /// <param name="fieldName">El nombre de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteString(string fieldName, string value)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fieldName, nameof(fieldName));
            var index = this.GetOrdinalInternal(fieldName);

            this.WriteString(index, value);
        }

        /// <summary>
        /// Permite modificar el valor de un columna especifica utilizando la posición de la columna plana.
        /// </summary>
        /// <param name="i">El número de la columna.</param>
        /// <param name="value">El valor a modificar.</param>
        public void WriteString(int i, string value)
        {
            ValidationHelper.IsGreaterOrEqualThan(i, 0);
            if (value != null)
            {
                // Strings are always quoted and inner quotes doubled, so a"b is written as "a""b",
                // which the reader turns back into a"b.
                this.dataRecord[i] = StringHelper.FormatCurrentCulture("\"{0}\"", value.Replace("\"", "\"\""));
            }
            else
            {
                this.dataRecord[i] = this.settings.NullValue;
            }
        }

        /// <summary>
        /// Obtiene el número de la columna.
        /// </summary>
        /// <param name="name">El nombre de la columna.</param>
        /// <returns>El número de la columna si existe.</returns>
        public int? GetOrdinal(string name)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));

            for (var i = 0; i < this.fieldNames.Count; i++)
            {
                // Exact, case-sensitive match; the first of any duplicate names wins.
                if (this.fieldNames[i] == name)
                {
                    return i;
                }
            }

            // Returns null rather than throwing; the name-based setters turn null into an
            // ArgumentException.
            return null;
        }

        #endregion // Methods

        #region Privates

        /// <summary>
        /// Permite escribir el registro en el lector.
        /// </summary>
        /// <param name="dataRecord">El registro que se escribirá.</param>
        private void Write(IReadOnlyList<string> dataRecord)
        {
            // The first value is written before the loop so that separators go only between
            // values.
            this.textWriter.Write(dataRecord[0]);
            for (var i = 1; i < dataRecord.Count; i++)
            {
                this.textWriter.Write(this.settings.FieldSeparator);
                this.textWriter.Write(dataRecord[i]);
            }

            // Each record ends with the writer's own newline sequence.
            this.textWriter.WriteLine();
        }

        /// <summary>
        /// Obtiene el número de la columna.
        /// </summary>
        /// <param name="name">El nombre de la columna.</param>
        /// <returns>El número de la columna.</returns>
        private int GetOrdinalInternal(string name)
        {
            // Both null and missing names end in an exception, from the blank-name check or the
            // lookup.
            var index = this.GetOrdinal(name);
            if (index != null)
            {
                return index.Value;
            }

            throw new ArgumentException(StringHelper.FormatCurrentCulture(TextDataWriterResources.ColumnNameDoesNotExists, name), nameof(name));
        }

        #endregion // Privates
    }
}
