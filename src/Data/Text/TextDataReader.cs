using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace FendaVia.Renrivan.Data.Text
{
    /// <summary>
    /// Lector de datos para los formatos delimitados (tipo CSV)
    /// </summary>
    public sealed class TextDataReader : IDataReader
    {
        /// <summary>
        /// La información sobre las configuraciones a la hora de realizar la lectura.
        /// </summary>
        private readonly ITextDataReaderSettings settings;

        /// <summary>
        /// Los caracteres que delimitan el formato.
        /// </summary>
        private readonly string[] fieldSeparator;

        /// <summary>
        /// El flujo de entrada de texto que se leerá.
        /// </summary>
        private readonly TextReader textReader;

        /// <summary>
        /// Los nombres de las columnas.
        /// </summary>
        private List<string> columnNames;

        /// <summary>
        /// La línea que se está procesando.
        /// </summary>
        private List<string> currentLineData;

        /// <summary>
        /// Un valor que indica si el lector está cerrado.
        /// </summary>
        private bool isClosed;

        /// <summary>
        /// El índice de la línea actual.
        /// </summary>
        private int currentLineIndex;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="TextDataReader"/>
        /// </summary>
        /// <param name="textReader">El lector de flujo de texto.</param>
        /// <param name="containsHeader">Un valor que indica si el texto que se leerá posee normbres de columnas</param>
        [Obsolete("Use instead the constructor which take in argument a TextDataReaderSettings.")]
        public TextDataReader(TextReader textReader, bool containsHeader)
            : this(textReader, new TextDataReaderSettings
            {
                ContainsHeader = containsHeader,
                FieldSeparator = ";"
            })
        {
            // This check runs only after the chained constructor, which has already validated the
            // reader, so it never changes the outcome.
            ValidationHelper.IsNotNull(textReader, nameof(textReader));
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="TextDataReader"/>
        /// </summary>
        /// <param name="textReader">El lector de flujo de texto.</param>
        /// <param name="settings">La configuraciones a la hora de realizar la lectura.</param>
        public TextDataReader(TextReader textReader, ITextDataReaderSettings settings)
        {
            ValidationHelper.IsNotNull(textReader, nameof(textReader));
            ValidationHelper.IsNotNull(settings, nameof(settings));

            // The header line, when present, is read here without advancing currentLineIndex, so
            // StartLine counts only lines after the header.
            this.currentLineIndex = 0;
            this.textReader = textReader;
            // FieldCount stays -1 until a header or the first row is read, so CheckColumnOrdinal
            // rejects every ordinal before that.
            this.FieldCount = -1;
            // The settings are copied into a new instance, so later changes to the caller's object
            // do not affect this reader.
            this.settings = new TextDataReaderSettings(settings);

            // Split takes a string array, so the separator is wrapped once here and reused for
            // every header split.
            this.fieldSeparator = new[]
            {
                settings.FieldSeparator
            };

            if (this.settings.ContainsHeader)
            {
                // The header is consumed in the constructor, so an empty input fails at
                // construction rather than on the first Read.
                this.ReadHeader();
            }
        }

        #region IDataReader Members

        /// <summary>
        /// Gets a value indicating the depth of nesting for the current row.
        /// </summary>
        /// <returns>Returns 1 indicating one row of data.</returns>
        public int Depth => 1;

        /// <summary>
        /// Gets a value indicating whether the data reader is closed.
        /// </summary>
        /// <returns>True if the data reader is closed, otherwise false.</returns>
        public bool IsClosed => this.isClosed;

        /// <summary>
        /// Gets the number of rows changed, inserted, or deleted by execution of the SQL statement.
        /// </summary>
        /// <returns>Returns -1 in all cases.</returns>
        public int RecordsAffected => -1;

        /// <summary>
        /// Gets the number of columns in the current row.
        /// </summary>
        /// <returns>The number of columns in the current row.</returns>
        public int FieldCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the <see cref="System.Object"/> with the specified name.
        /// </summary>
        /// <value>The Object.</value>
        /// <returns>Returns an <see cref="System.Object"/> representing the value of the specified column/field.</returns>
        public object this[string name]
        {
            get
            {
                var index = this.GetOrdinal(name);
                if (index == -1)
                {
                    throw new ArgumentException(StringHelper.FormatCurrentCulture(TextDataReaderResources.ColumnNameDoesNotExists, name), nameof(name));
                }

                return this.GetValue(index);
            }
        }

        /// <summary>
        /// Gets the <see cref="System.Object"/> with the specified i.
        /// </summary>
        /// <value>The Object.</value>
        /// <returns>Returns an <see cref="System.Object"/> representing the value of the specified column/field.</returns>
        public object this[int i] => this.GetValue(i);

        /// <summary>
        /// Returns a <see cref="T:System.Data.DataTable"/> that describes the column metadata of the <see cref="T:System.Data.IDataReader"/>.
        /// </summary>
        /// <returns>A <see cref="T:System.Data.DataTable"/> that describes the column metadata.</returns>
        /// <exception cref="T:System.Data.InvalidOperationException"> The <see cref="T:System.Data.IDataReader"/> is closed.</exception>
        public DataTable GetSchemaTable() => throw new NotSupportedException();

        /// <summary>
        /// Closes the <see cref="T:System.Data.IDataReader"/> Object.
        /// </summary>
        public void Close() => this.isClosed = true;

        /// <summary>
        /// Advances the data reader to the next record.
        /// </summary>
        /// <returns>True if a row was read, otherwise false.</returns>
        public bool Read()
        {
            this.CheckObjectState();

            // Skips lines until StartLine lines have been consumed; with StartLine 2 the first
            // Read returns the third line after any header.
            while (this.currentLineIndex < this.settings.StartLine)
            {
                // A null from ReadLine at end of input is ignored here, so a StartLine beyond the
                // input ends in Read returning false.
                this.textReader.ReadLine();
                this.currentLineIndex++;
            }

            var line = this.textReader.ReadLine();
            this.currentLineIndex++;
            // An empty line is treated like end of input: reading stops there even if more lines
            // follow.
            if (!string.IsNullOrEmpty(line))
            {
                var lineData = this.GetLineData(line);

                this.currentLineData = lineData;
                // FieldCount follows each row, so a row with fewer fields than the header narrows
                // the valid ordinals for that row.
                this.FieldCount = lineData.Count;
                return true;
            }

            // Clearing the row makes the typed getters throw through CheckCurrentLine after the
            // last row.
            this.currentLineData = null;
            return false;
        }

        /// <summary>
        /// Liberación de recursos
        /// </summary>
        public void Dispose()
        {
            if (!this.isClosed)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Gets the value of the specified column as a Boolean.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public bool GetBoolean(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            // Only the text 0 or 1 is accepted; "true" makes Convert.ToInt16 throw before the
            // range check runs.
            var converted = Convert.ToInt16(this.currentLineData[i], CultureInfo.InvariantCulture);
            if (converted != 1 && converted != 0)
            {
                throw new FormatException(StringHelper.FormatCurrentCulture(TextDataReaderResources.InvalidBoolean, i));
            }

            return Convert.ToBoolean(converted, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the specified column as a byte.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public byte GetByte(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return Convert.ToByte(this.currentLineData[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a stream of bytes from the specified column offset into the buffer as an array, starting at the given buffer offset.
        /// </summary>
        /// <param name="i">The zero-based column ordinal.</param>
        /// <param name="fieldOffset">
        ///     The index within the field from which to start the read operation.
        /// </param>
        /// <param name="buffer">The buffer into which to read the stream of bytes.</param>
        /// <param name="bufferoffset">The index for buffer to start the read operation.</param>
        /// <param name="length">The number of bytes to read.</param>
        /// <returns>The actual number of bytes read.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
            => throw new NotSupportedException();

        /// <summary>
        /// Gets the value of the specified column as a single character.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public char GetChar(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            // Convert.ToChar requires a string of exactly one character and throws for any other
            // length.
            return Convert.ToChar(this.currentLineData[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a stream of characters from the specified column offset into the buffer as an
        /// array, starting at the given buffer offset.
        /// </summary>
        /// <param name="i">The zero-based column ordinal.</param>
        /// <param name="fieldoffset">
        ///     The index within the row from which to start the read operation.
        /// </param>
        /// <param name="buffer">The buffer into which to read the stream of bytes.</param>
        /// <param name="bufferoffset">The index for buffer to start the read operation.</param>
        /// <param name="length">The number of bytes to read.</param>
        /// <returns>The actual number of characters read.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
            => throw new NotSupportedException();

        /// <summary>
        /// Return an <see cref="T:System.Data.IDataReader" /> for the specified column ordinal.
        /// </summary>
        /// <param name="i">The index.</param>
        /// <returns>An <see cref="T:System.Data.IDataReader" /> for the specified column ordinal.</returns>
        IDataReader IDataRecord.GetData(int i) => throw new NotSupportedException();

        /// <summary>
        /// Gets name of the data type of the specified column.
        /// </summary>
        /// <param name="i">The zero-based column ordinal.</param>
        /// <returns>A string representing the name of the data type.</returns>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        string IDataRecord.GetDataTypeName(int i) => throw new NotSupportedException();

        /// <summary>
        /// Gets the value of the specified column as a <see cref="T:System.DateTime"/> object.
        /// </summary>
        /// <param name="i">The zero-based column ordinal.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public DateTime GetDateTime(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            DateTime value;
            // With no DateTimeFormat the invariant culture's flexible parse is used; otherwise the
            // format must match exactly.
            if (this.settings.DateTimeFormat == null)
            {
                // The null marker is not checked by the typed getters, so a null field reaches the
                // parser as text.
                value = DateTime.Parse(this.currentLineData[i], CultureInfo.InvariantCulture);
            }
            else
            {
                value = this.GetDateTime(i, this.settings.DateTimeFormat, CultureInfo.InvariantCulture);
            }

            return value;
        }

        /// <summary>
        /// Convierte el valor de una columna especificada en el <see cref="T:System.DateTime"/> objeto utilizando un formato específico.
        /// </summary>
        /// <param name="i">El número de la columna.</param>
        /// <param name="format">El formato aceptado.</param>
        /// <param name="provider">Información dependiente de la cultura.</param>
        /// <returns>El valor convertido.</returns>
        public DateTime GetDateTime(int i, string format, IFormatProvider provider)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return DateTime.ParseExact(this.currentLineData[i], format, provider);
        }

        /// <summary>
        /// Gets the value of the specified column as a <see cref="T:System.Decimal"/>.
        /// </summary>
        /// <param name="i">The zero-based column ordinal.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        decimal IDataRecord.GetDecimal(int i) => throw new NotSupportedException();

        /// <summary>
        /// Gets the value of the specified column as a double-precision floating point number.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public double GetDouble(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return Convert.ToDouble(this.currentLineData[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the <see cref="T:System.Type"/> information corresponding to the type of
        /// <see cref="T:System.Object"/> that would be returned from <see cref="IDataRecord.GetValue"/>.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The data type information for the specified field.</returns>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        Type IDataRecord.GetFieldType(int i) => throw new NotSupportedException();

        /// <summary>
        /// Gets the value of the specified column as a single-precision floating point number.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public float GetFloat(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return Convert.ToSingle(this.currentLineData[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the specified column as a globally-unique identifier (GUID).
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public Guid GetGuid(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return Guid.Parse(this.currentLineData[i]);
        }

        /// <summary>
        /// Gets the value of the specified column as a 16-bit signed integer.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public short GetInt16(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return Convert.ToInt16(this.currentLineData[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the specified column as a 32-bit signed integer.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public int GetInt32(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return Convert.ToInt32(this.currentLineData[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the specified column as a 64-bit signed integer.
        /// </summary>
        /// <param name="i">The zero-based i value of the column.</param>
        /// <returns>The value of the column.</returns>
        /// <exception cref="T:System.InvalidCastException">
        ///     The specified cast is not valid.
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public long GetInt64(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return Convert.ToInt64(this.currentLineData[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the name of the specified column.
        /// </summary>
        /// <param name="i">The zero-based column ordinal.</param>
        /// <returns>The name of the specified column.</returns>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount"/>.
        /// </exception>
        public string GetName(int i)
        {
            this.CheckObjectState();
            // The ordinal is checked against the current FieldCount, which after a Read is the
            // width of that row, not of the header.
            CheckColumnOrdinal(i);
            if (this.columnNames == null)
            {
                throw new InvalidOperationException(TextDataReaderResources.NoHeaderRow);
            }

            return this.columnNames[i];
        }

        /// <summary>
        /// Gets the i-value of the specified column.
        /// </summary>
        /// <param name="name">The name of the column.</param>
        /// <returns>The i-value of the column.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <para><paramref name="name"/> is <see langword="null"/>.</para>
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///     The i of column was not found.
        ///   </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///     The <paramref name="name"/> passed was not a valid column name.
        ///   </exception>
        public int GetOrdinal(string name)
        {
            // An empty name is rejected with the same exception as null.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            this.CheckObjectState();
            if (this.columnNames == null)
            {
                throw new InvalidOperationException(TextDataReaderResources.NoHeaderRow);
            }

            // Names are compared with ordinal, case-sensitive equality; the first match wins when
            // the header repeats a name.
            for (var i = 0; i < this.columnNames.Count; i++)
            {
                if (this.columnNames[i] == name)
                {
                    return i;
                }
            }

            // Returns -1 rather than throwing; the name indexer turns -1 into an
            // ArgumentException.
            return -1;
        }

        /// <summary>
        ///   <para>Gets the value of the specified column as a string.</para>
        /// </summary>
        /// <param name="i">
        ///   <para>The zero-based column ordinal.</para>
        /// </param>
        /// <returns>
        ///   <para>The value of the column.</para>
        /// </returns>
        /// <exception cref="T:System.InvalidCastException">
        ///   <para>The specified cast is not valid.</para>
        /// </exception>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///   <para>The index passed was outside the range of 0 through <see cref="P:System.Data.IDataRecord.FieldCount" />.</para>
        /// </exception>
        public string GetString(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            // A field equal to NullValue is returned as null, while GetValue returns the marker
            // text itself.
            if (this.IsDBNull(i))
            {
                return null;
            }

            return this.currentLineData[i];
        }

        /// <summary>
        ///   <para>Return the value of the specified column.</para>
        /// </summary>
        /// <param name="i">
        ///   <para>The index.</para>
        /// </param>
        /// <returns>
        ///   <para>The <see cref="T:System.Object" /> which will contain the field value upon return.</para>
        /// </returns>
        /// <exception cref="T:System.IndexOutOfRangeException">
        ///   <para>i is out of range.</para>
        /// </exception>
        public object GetValue(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            return this.currentLineData[i];
        }

        /// <summary>
        /// Gets all the attribute columns in the current row.
        /// </summary>
        /// <param name="values">
        /// An array of <see cref="T:System.Object"/> into which to copy the attribute columns.
        /// </param>
        /// <returns>The number of instances of <see cref="T:System.Object"/> in the array.</returns>
        public int GetValues(object[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            this.CheckObjectState();
            this.CheckCurrentLine();

            // Copies at most as many fields as both the array and the row hold; with a 3-slot
            // array and a 5-field row it returns 3.
            var minResult = Math.Min(values.Length, this.currentLineData.Count);
            for (var i = 0; i < minResult; i++)
            {
                if (this.IsDBNull(i))
                {
                    values[i] = null;
                }
                else
                {
                    values[i] = this.currentLineData[i];
                }
            }

            return minResult;
        }

        /// <summary>
        /// Gets a value that indicates whether the column contains nonexistent or missing values.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>True if the specified column is equivalent to <see cref="T:System.DBNull"/>, otherwise false.</returns>
        public bool IsDBNull(int i)
        {
            this.CheckObjectState();
            this.CheckCurrentLine();
            this.CheckColumnOrdinal(i);

            // The comparison is exact and case-sensitive, so with the default marker "NULL" the
            // field "null" is not null.
            return this.currentLineData[i] == this.settings.NullValue;
        }

        /// <summary>
        /// Advances the data reader to the next result, when reading the results of batch SQL statements.
        /// </summary>
        /// <returns>True if there are more result sets, otherwise false.</returns>
        bool IDataReader.NextResult() => throw new NotSupportedException();

        #endregion

        #region Private

        /// <summary>
        /// Permite leer el encabezado del texto que se está leyendo.
        /// </summary>
        private void ReadHeader()
        {
            this.CheckObjectState();

            var headerLine = this.textReader.ReadLine();
            // An empty first line is reported as a missing header, the same as an empty input.
            if (string.IsNullOrEmpty(headerLine))
            {
                throw new InvalidOperationException(TextDataReaderResources.FileHasNoDataAndHeaderRowWasSpecified);
            }

            var names = headerLine.Split(this.fieldSeparator, StringSplitOptions.None).ToList();
            for (var i = 0; i < names.Count; i++)
            {
                // Only surrounding quotes are stripped; a separator inside a quoted header name
                // still splits it.
                names[i] = names[i].TrimStart('\"').TrimEnd('\"');
            }

            this.columnNames = names;
            this.FieldCount = names.Count;
        }

        /// <summary>
        /// Obtiene los datos de la línea actual.
        /// </summary>
        /// <param name="line">La línea a procesar.</param>
        /// <returns>Los datos de la línea actual.</returns>
        private List<string> GetLineData(string line)
        {
            // Walks the line by position so that separators inside quoted fields do not split
            // them.
            var result = new List<string>();

            var lineLength = line.Length;
            var currentIndex = 0;
            while (currentIndex < lineLength)
            {
                // First, check if string starts with a quote
                if (line[currentIndex] == '"')
                {
                    // Extract data inside quotes, and continue from next character after ending quotes
                    currentIndex++;
                    // The opening quote has been skipped, so the search starts at the first
                    // character of the content.
                    var end = this.GetNextClosingQuotesIndex(line, currentIndex);
                    // Quoted content is trimmed and doubled quotes become one; "a ""b""" becomes a
                    // "b".
                    result.Add(line.Substring(currentIndex, end - currentIndex).Trim().Replace("\"\"", "\""));
                    // Moves past the closing quote, so the next step sees the separator that
                    // follows it.
                    currentIndex = end + 1;
                }

                // Then, check if string has a separator.
                if (currentIndex < line.Length
                    && Convert.ToString(line[currentIndex], CultureInfo.InvariantCulture).Equals(this.fieldSeparator[0]))
                {
                    // If the previous character is not a separator, skip the current separator
                    if (currentIndex > 1
                        && !Convert.ToString(line[currentIndex - 1], CultureInfo.InvariantCulture).Equals(this.fieldSeparator[0]))
                    {
                        currentIndex++;
                    }

                    // If the next field starts with a quote, process it in the next iteration.
                    if (currentIndex < line.Length && line[currentIndex] == '"')
                    {
                        continue;
                    }
                }

                // Parse until the next separator.
                if (currentIndex < line.Length)
                {
                    // The separator index bounds the field; at end of line it equals the line
                    // length.
                    var nextSeparator = this.GetNextSeparatorIndex(line, currentIndex);
                    // Unquoted fields are trimmed, so " 5 " reads as 5.
                    result.Add(line.Substring(currentIndex, nextSeparator - currentIndex).Trim());
                    currentIndex = nextSeparator;
                }

                // Move to next character after last read separator, and handle separators already there
                currentIndex++;
                // Two separators in a row mean an empty field; with "," the line a,,b yields a,
                // empty, b.
                if (currentIndex < line.Length
                    && Convert.ToString(line[currentIndex], CultureInfo.InvariantCulture).Equals(this.fieldSeparator[0]))
                {
                    // We're already at a separator, so just add an empty and continue
                    result.Add(string.Empty);
                    currentIndex++;
                }
            }

            // Handle final null case - line ends with a separator so there's a trailing null value
            if (line.EndsWith(this.fieldSeparator[0]))
            {
                // A trailing separator adds a final empty field, so a,b, yields three fields.
                result.Add(string.Empty);
            }

            return result;
        }

        /// <summary>
        /// Obtiene el siguiente carácter.
        /// </summary>
        /// <param name="line">La línea a procesar.</param>
        /// <param name="position">La posición del carácter actual.</param>
        /// <returns>El siguiente carácter.</returns>
        private char? GetNextCharacter(string line, int position)
        {
            // Looks one past the given position; null at the end lets the caller treat a final
            // quote as closing.
            position++;
            if (position >= line.Length)
            {
                return null;
            }

            return line[position];
        }

        /// <summary>
        /// Permite obtener el siguiente separador dentro de la línea que se está leyendo.
        /// </summary>
        /// <param name="line">La línea que se está leyendo.</param>
        /// <param name="startPosition">La posición inicial en la línea de texto.</param>
        /// <returns>El siguiente separador.</returns>
        private int GetNextSeparatorIndex(string line, int startPosition)
        {
            // Returns the index of the next separator character, or the line length when none
            // remains.
            var position = startPosition;
            var searching = true;

            while (searching)
            {
                if (position >= line.Length)
                {
                    searching = false;
                }

                if (searching)
                {
                    // The character is compared as a one-character string, so only the first
                    // character of the separator can match it.
                    if (Convert.ToString(line[position], CultureInfo.InvariantCulture).Equals(this.fieldSeparator[0]))
                    {
                        searching = false;
                    }

                    if (searching)
                    {
                        position++;
                    }
                }
            }

            return position;
        }

        /// <summary>
        /// Permite obtener el siguiente indice de un cierre de comillas.
        /// </summary>
        /// <param name="line">La línea que se está leyendo.</param>
        /// <param name="startPosition">La posición inicial en la línea de texto.</param>
        /// <returns>El siguiente indice de un cierre de comillas.</returns>
        private int GetNextClosingQuotesIndex(string line, int startPosition)
        {
            // Stops at the last character of the line at most, so a missing closing quote ends the
            // field there.
            var position = startPosition;
            var searching = true;
            while (searching)
            {
                if (position >= line.Length - 1)
                {
                    searching = false;
                }

                if (searching)
                {
                    // A doubled quote is escaped content and is stepped over whole.
                    if (line[position] == '"' && this.GetNextCharacter(line, position) == '"')
                    {
                        // Skip the escaped double-quote
                        position = position + 2;
                        continue;
                    }

                    if (line[position] == '"' && this.GetNextCharacter(line, position) != '"')
                    {
                        searching = false;
                    }

                    if (searching)
                    {
                        position = position + 1;
                    }
                }
            }

            return position;
        }

        /// <summary>
        /// Valida el estado del objeto actual.
        /// </summary>
        private void CheckObjectState()
        {
            if (this.isClosed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        /// <summary>
        /// Valida la columna actual.
        /// </summary>
        /// <param name="i">La columna actual.</param>
        private void CheckColumnOrdinal(int i)
        {
            if (i < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(i), i, StringHelper.FormatCurrentCulture(TextDataReaderResources.InvalidColumnOrdinal, i));
            }

            if (i >= this.FieldCount)
            {
                throw new ArgumentOutOfRangeException(nameof(i), i, StringHelper.FormatCurrentCulture(TextDataReaderResources.InvalidColumnOrdinal, i));
            }
        }

        /// <summary>
        /// Permite validar la existencia de la línea que se está procesando.
        /// </summary>
        private void CheckCurrentLine()
        {
            if (this.currentLineData == null)
            {
                // Thrown before the first successful Read and after Read has returned false.
                throw new InvalidOperationException(StringHelper.FormatCurrentCulture(TextDataReaderResources.NoCurrentRow, this.GetType().Name));
            }
        }

        #endregion
    }
}
