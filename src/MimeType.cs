using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Contains an <i>Internet media type</i> that in the past was also called <i>MIME type</i>.
    /// See http://en.wikipedia.org/wiki/Internet_media_type.
    /// </summary>
    public sealed class MimeType
    {
        /// <summary>
        /// The type is immutable and does not override Equals. Equal types built separately compare
        /// equal only through FullName.
        /// </summary>
        private readonly String primaryType;
        private readonly String subType;

        /// <summary>
        /// Constructs a <i>Internet media type</i> using the specified primary
        /// and sub type.
        /// See http://en.wikipedia.org/wiki/Internet_media_type.
        /// </summary>
        /// <param name="primaryType">The primary type of the content.</param>
        /// <param name="subType">The sub type of the content.</param>
        /// <exception cref="ArgumentNullException">
        /// One of the arguments is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// One of the arguments is empty or composed only of white spaces.
        /// </exception>
        public MimeType(String primaryType, String subType)
        {
            // Values are stored exactly as given, with no trimming or case change. Parameters such
            // as a charset have no place in this type.
            ValidationHelper.IsNotNullOrWhiteSpace(primaryType, "primaryType");
            ValidationHelper.IsNotNullOrWhiteSpace(subType, "subType");

            this.primaryType=primaryType;
            this.subType=subType;
        }

        /// <summary>
        /// The primary type of the content.
        /// </summary>
        public String PrimaryType {get {return primaryType;} }

        /// <summary>
        /// The sub type of the content.
        /// </summary>
        public String SubType {get {return subType;} }

        /// <summary>
        /// The full name of the <i>Internet media type</i>.
        /// </summary>
        public String FullName {get {return StringHelper.FormatInvariantCulture("{0}/{1}", PrimaryType, SubType);} }

        /// <summary>
        /// Returns the <i>Internet media type</i> defined by the <see cref="FullName"/> property.
        /// </summary>
        /// <returns>The <i>Internet media type</i> defined by the <see cref="FullName"/> property.</returns>
        public override String ToString()
        {
            // For example, new MimeType("text", "csv") gives "text/csv". The text is built with
            // the invariant culture, so it does not change with the current culture.
            return FullName;
        }
    }
}
