using System;
using System.Xml.Schema;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Defined a message from the XML content validation against a schema.
    /// </summary>
    public sealed class XmlValidationMessage
    {
        /// <summary>
        /// The message content.
        /// </summary>
        private readonly string content;

        /// <summary>
        /// The message type (severity).
        /// </summary>
        private readonly XmlSeverityType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlValidationMessage" /> class.
        /// </summary>
        /// <param name="type">The message type (severity).</param>
        /// <param name="content">The message content.</param>
        public XmlValidationMessage(XmlSeverityType type, string content)
        {
            this.content = content;
            this.type = type;
        }

        /// <summary>
        /// Gets the message content.
        /// </summary>
        public string Content
        {
            get { return this.content; }
        }

        /// <summary>
        /// Gets the message type (severity).
        /// </summary>
        public XmlSeverityType Type
        {
            get { return this.type; }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Any severity other than Error is shown as a warning.
            if (Type == XmlSeverityType.Error)
                return "Error: " + Content;

            return "Warning: " + Content;
        }
    }
}
