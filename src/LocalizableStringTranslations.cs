using System;
using System.Collections.Generic;
using System.Globalization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Associates the default string value and culture specific translations of a localizable string.
    /// </summary>
    public sealed class LocalizableStringTranslations
    {
        /// <summary>
        /// The private copy of the caller's translations, plus the default stored under the
        /// invariant culture.
        /// </summary>
        private readonly IDictionary<CultureInfo, String> translations;

        /// <summary>
        /// Constructs an association between the specified <see cref="String"/> <paramref name="default"/> value for the <see cref="CultureInfo.InvariantCulture"/>
        /// culture and the <paramref name="translations"/> of this <see cref="String"/>.
        /// </summary>
        /// <param name="default">
        /// The default <see cref="String"/> value that is associated with the <see cref="CultureInfo.InvariantCulture"/> culture. It cannot be null.
        /// </param>
        /// <param name="translations">
        /// The culture specific translations of the <paramref name="default"/> <see cref="String"/> value. The key of each entries is the culture and the
        /// value of each entries the translation of the <paramref name="default"/> <see cref="String"/> value. It cannot be null, it cannot contains a
        /// null value and the key cannot be the <see cref="CultureInfo.InvariantCulture"/> culture.
        /// </param>
        /// <exception cref="ArgumentNullException">The <paramref name="default"/> or the <paramref name="translations"/> argument is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">The key of the <paramref name="translations"/> parameter is the <see cref="CultureInfo.InvariantCulture"/> culture -or-
        /// the value of one of the entries of the <paramref name="translations"/> <i>IDictionary</i> is <see langword="null"/>.</exception>
        public LocalizableStringTranslations(string @default, IReadOnlyDictionary<CultureInfo, string> translations)
        {
            ValidationHelper.IsNotNull(@default, "default");
            ValidationHelper.IsNotNull(translations, "translations");

            // The entries are copied, so later changes to the caller's dictionary do not affect
            // lookups.
            this.translations = new Dictionary<CultureInfo, string>();

            foreach (KeyValuePair<CultureInfo, string> item in translations)
            {
                // The invariant culture is reserved for the default value. Rejecting it here also
                // keeps the Add after the loop from failing on a duplicate key.
                if (item.Key.Equals(CultureInfo.InvariantCulture))
                    throw new ArgumentException(
                        StringHelper.FormatCurrentUICulture(CommonResources.TranslationKeyInvariantCulture, "translations", "InvariantCulture", "default"), "translations");
                // Null values are rejected, so GetString never returns null.
                if (item.Value == null)
                    throw new ArgumentException(StringHelper.FormatCurrentUICulture(CommonResources.TranslationValueNull, "translations"), "translations");
                this.translations.Add(item.Key, item.Value);
            }
            // This is added after the loop, so the invariant entry is always present. GetString's
            // walk up through parent cultures relies on it to stop.
            this.translations.Add(CultureInfo.InvariantCulture, @default);
        }

        /// <summary>
        /// Gets the <see cref="String"/> associated to the specified <paramref name="culture"/> of the localizable string.
        /// If the specified <paramref name="culture"/> is not supported the method returns the <see cref="String"/> associated
        /// to the parent culture.
        /// </summary>
        /// <param name="culture">The culture which the <see cref="String"/> value is searched.</param>
        /// <returns>
        /// The <see cref="String"/> associated to the specified <paramref name="culture"/> or its parent.
        /// If no culture is involved <paramref name="culture"/> default value is returned.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="culture"/> is <see langword="null"/>.</exception>
        public String GetString(CultureInfo culture)
        {
            ValidationHelper.IsNotNull(culture, "culture");

            string result;

            // A miss walks up the parent chain, for example "de-CH" to "de" to the invariant
            // culture. The invariant culture is always a key, so the walk ends there with the
            // default value.
            if (translations.TryGetValue(culture, out result))
                return result;  
            return GetString(culture.Parent);            
        }
    }
}
