using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Defines XML (serialization) utilities.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Validates the XML content against a schema (XSD).
        /// </summary>
        /// <param name="xmlContent">The XML content.</param>
        /// <param name="xsdSchema">The XSD schema.</param>
        /// <returns>
        /// The validation results, with errors if the document is malformed or invalid according to the <paramref name="xsdSchema" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="xmlContent" /> or <paramref name="xsdSchema" /> is null.
        /// </exception>
        public static XmlValidationResults IsValid(TextReader xmlContent, XmlSchema xsdSchema)
        {
            ValidationHelper.IsNotNull(xmlContent, nameof(xmlContent));
            ValidationHelper.IsNotNull(xsdSchema, nameof(xsdSchema));

            using (StringWriter textWriter = new StringWriter())
            {
                // The schema object is written to text and re-read, so Validate builds a fresh
                // schema set from its serialized form.
                xsdSchema.Write(textWriter);

                using (StringReader textReader = new StringReader(textWriter.ToString()))
                    return Validate(xmlContent, textReader);
            }
        }

        /// <summary>
        /// Validates the XML content against a schema (XSD).
        /// </summary>
        /// <param name="xmlContent">The XML content.</param>
        /// <param name="xsdContent">The XSD schema content.</param>
        /// <returns>
        /// The validation results, with errors if the document is malformed or invalid according to the <paramref name="xsdContent" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="xmlContent" /> or <paramref name="xsdContent" /> is null.
        /// </exception>
        public static XmlValidationResults Validate(TextReader xmlContent, TextReader xsdContent)
        {
            ValidationHelper.IsNotNull(xmlContent, nameof(xmlContent));
            ValidationHelper.IsNotNull(xsdContent, nameof(xsdContent));

            Collection<XmlValidationMessage> messages = new Collection<XmlValidationMessage>();

            // The schema reader stays open until validation finishes, because the settings refer
            // to it.
            using (XmlReader schemaReader = XmlReader.Create(xsdContent))
            {
                #region Configuration
                XmlReaderSettings settings = new XmlReaderSettings();
                // A null target namespace makes the schema's own targetNamespace the one used.
                settings.Schemas.Add(null, schemaReader);
                // Warnings are collected as well as errors, and identity constraints such as key
                // and unique are enforced.
                settings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings |
                                           XmlSchemaValidationFlags.ProcessIdentityConstraints;
                settings.ValidationType = ValidationType.Schema;
                // With a handler attached, validation problems are collected instead of thrown, so
                // all of them reach the results.
                settings.ValidationEventHandler +=
                    (sender, e) => messages.Add(new XmlValidationMessage(e.Severity, e.Message));
                #endregion

                using (XmlReader xmlReader = XmlReader.Create(xmlContent, settings))
                {
                    try
                    {
                        // Reading to the end drives validation; each node read can raise handler
                        // events.
                        while (xmlReader.Read()) { }
                    }
                    catch (XmlException xmlException)
                    {
                        // Malformed XML stops reading at the first syntax error, so only one such
                        // error is recorded and content after it is not validated.
                        messages.Add(new XmlValidationMessage(XmlSeverityType.Error, xmlException.Message));

                    }

                    xmlReader.Close();
                }
            }

            return new XmlValidationResults(messages);
        }

        /// <summary>
        /// Writes out the specified start tag and associated namespace using the specified <see cref="XName" /> and adds it to the stack.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        /// <param name="name">The tag name and the associated namespace.</param>
        public static void WriteStartElement(this XmlWriter writer, XName name)
        {
            ValidationHelper.IsNotNull(writer, nameof(writer));
            ValidationHelper.IsNotNull(name, nameof(name));

            // Splits the XName so the namespace URI is passed through and the writer picks or
            // declares the prefix.
            writer.WriteStartElement(name.LocalName, name.NamespaceName);
        }

        /// <summary>
        /// Writes an attribute value with a specified name and value using the specified <see cref="XName" />.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        /// <param name="name">The attribute name and the associated namespace.</param>
        /// <param name="value">The value of the attribute.</param>
        public static void WriteAttributeString(this XmlWriter writer, XName name, string value)
        {
            ValidationHelper.IsNotNull(writer, nameof(writer));
            ValidationHelper.IsNotNull(name, nameof(name));

            // An empty NamespaceName writes an unqualified attribute.
            writer.WriteAttributeString(name.LocalName, name.NamespaceName, value);
        }
    }
}
