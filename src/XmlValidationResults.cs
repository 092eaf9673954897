using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Describes the results of a validation of an XML content against a schema.
    /// </summary>
    public sealed class XmlValidationResults
    {
        /// <summary>
        /// The messages.
        /// </summary>
        private readonly ReadOnlyCollection<XmlValidationMessage> messages;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlValidationResults" /> class.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="messages" /> is null.</exception>
        internal XmlValidationResults(IEnumerable<XmlValidationMessage> messages)
        {
            ValidationHelper.IsNotNull(messages, nameof(messages));

            // The messages are copied into an array, so later changes to the source collection do
            // not affect these results.
            this.messages = new ReadOnlyCollection<XmlValidationMessage>(messages.ToArray());
        }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        public ReadOnlyCollection<XmlValidationMessage> Messages
        {
            get { return this.messages; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has warnings on the part of the XML content against the schema.
        /// </summary>
        public bool HasWarnings { get { return messages.Any(m => m.Type == System.Xml.Schema.XmlSeverityType.Warning); } }

        /// <summary>
        /// Gets a value indicating whether this instance has errors on the part of the XML content against the schema.
        /// </summary>
        public bool HasErrors { get { return messages.Any(m => m.Type == System.Xml.Schema.XmlSeverityType.Error); } }
    }
}
