/*
 * Wraps a piece of text in a LocalizableString whose actual characters are only produced when
 * asked for, by a pluggable strategy, for a given culture. The factory methods pick a strategy:
 * fixed text, a translations object, a named entry read through a type's static ResourceManager
 * property, or a composite format whose pattern and LocalizableString arguments are resolved
 * later. Value, ToString, the implicit string conversion and equality all resolve against the
 * current UI culture at the moment of the call. Serialization keeps only the text resolved when it
 * was written, so a deserialized instance no longer follows culture changes.
 */
namespace FendaVia.Renrivan
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Resources;
    using System.Diagnostics.Contracts;
    using System.Runtime.Serialization;

    //LocalizableString is serializable
    [Serializable]
    public sealed class LocalizableString
    {
        /// <summary>
        /// Shared instance built on fixed text, so Value is "" in every culture.
        /// </summary>
        private static readonly LocalizableString empty = FromString(string.Empty);

        /// <summary>
        /// Strategies are skipped by the serializer; OnSerializing and OnDeserialized carry only
        /// the resolved text across instead.
        /// </summary>
        [NonSerialized]
        private ILocalizationStringStrategy strategy;

        //this serializedValue and the specific OnSerialize methods are needed
        private string serializedValue;

        /// <summary>
        /// Private, so every instance comes from one of the factory methods below, each supplying
        /// the strategy.
        /// </summary>
        private LocalizableString(ILocalizationStringStrategy strategy)
        {
            ValidationHelper.IsNotNull(strategy, "strategy");

            this.strategy = strategy;
        }

        public static LocalizableString Empty
        {
            get { return empty; }
        }

        /// <summary>
        /// Recomputed on every read with no caching, so the same instance can return different text
        /// after the thread's UI culture changes.
        /// </summary>
        public string Value
        {
            get { return this.strategy.GetString(CultureInfo.CurrentUICulture); }
        }

        /// <summary>
        /// A null reference converts to null instead of throwing, so fields of this type can be
        /// passed where a string is expected.
        /// </summary>
        public static implicit operator string(LocalizableString localizableString)
        {
            if (localizableString == null)
            {
                return null;
            }

            return localizableString.Value;
        }

        /// <summary>
        /// The static object.Equals used here returns true for two nulls and false when only one
        /// side is null, before reaching the instance Equals override.
        /// </summary>
        public static bool operator ==(LocalizableString a, LocalizableString b)
        {
            return Equals(a, b);
        }

        public static bool operator ==(LocalizableString a, string b)
        {
            return Equals(a, b);
        }

        /// <summary>
        /// Swaps the operands to reuse the (LocalizableString, string) overload.
        /// </summary>
        public static bool operator ==(string a, LocalizableString b)
        {
            return b == a;
        }

        public static bool operator !=(LocalizableString a, LocalizableString b)
        {
            return !(a == b);
        }

        public static bool operator !=(LocalizableString a, string b)
        {
            return !(a == b);
        }

        public static bool operator !=(string a, LocalizableString b)
        {
            return !(a == b);
        }


        /// <summary>
        /// The plain string is wrapped with FromString, so the pattern itself is never localized;
        /// only the numbers, dates and similar values in it follow CurrentCulture.
        /// </summary>
        public static LocalizableString FromFormatCurrentCulture(string format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return FromFormat(CultureInfo.CurrentCulture, FromString(format), args);
        }

        public static LocalizableString FromFormatCurrentUICulture(string format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return FromFormat(CultureInfo.CurrentUICulture, FromString(format), args);
        }

        public static LocalizableString FromFormatInvariantCulture(string format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return FromFormat(CultureInfo.InvariantCulture, FromString(format), args);
        }

        /// <summary>
        /// For example, FromFormat(CultureInfo.InvariantCulture, "{0:N1}", 1234.5) yields "1,234.5"
        /// whatever the UI culture, because the provider alone controls how arguments are rendered.
        /// </summary>
        public static LocalizableString FromFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return FromFormat(formatProvider, FromString(format), args);
        }


        public static LocalizableString FromFormatCurrentCulture(LocalizableString format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return FromFormat(CultureInfo.CurrentCulture, format, args);
        }

        public static LocalizableString FromFormatCurrentUICulture(LocalizableString format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return FromFormat(CultureInfo.CurrentUICulture, format, args);
        }

        public static LocalizableString FromFormatInvariantCulture(LocalizableString format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return FromFormat(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// Nothing is formatted here; the pattern and arguments are stored and combined on each
        /// lookup, so a localized pattern picks the culture of whoever reads it. formatProvider is
        /// not checked and goes straight to string.Format.
        /// </summary>
        public static LocalizableString FromFormat(IFormatProvider formatProvider, LocalizableString format, params object[] args)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(args, "args");

            return new LocalizableString(new FormatStringStrategy(formatProvider, format, args));
        }

        /// <summary>
        /// A null value is accepted and is then returned as-is for every culture.
        /// </summary>
        public static LocalizableString FromString(string value)
        {
            return new LocalizableString(new NonLocalizedStringStrategy(value));
        }

        public static LocalizableString FromTranslations(LocalizableStringTranslations translations)
        {
            ValidationHelper.IsNotNull(translations, "translations");

            return new LocalizableString(
                new TranslationsLocalizationStringStrategy(translations));
        }

        public static LocalizableString FromResource(Type type, string name)
        {
            ValidationHelper.IsNotNull(type, "type");
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");

            return new LocalizableString(new ResourceLocalizationStringStrategy(type, name));
        }

        /// <summary>
        /// The expression only identifies a property; its ReflectedType and Name are handed to the
        /// other overload, so the later lookup reads that type's static ResourceManager and the
        /// entry named like the property.
        /// </summary>
        public static LocalizableString FromResource(Expression<Func<string>> property)
        {
            ValidationHelper.IsNotNull(property, "property");
            PropertyInfo propertyInfo = ReflectionHelper.GetProperty(property);
            // Tells the static contract checker the name meets the non-blank requirement of the
            // overload called next.
            Contract.Assume(!string.IsNullOrWhiteSpace(propertyInfo.Name));
            return FromResource(propertyInfo.ReflectedType, propertyInfo.Name);
        }

        public static LocalizableString FromStrategy(ILocalizationStringStrategy strategy)
        {
            ValidationHelper.IsNotNull(strategy, "strategy");

            return new LocalizableString(strategy);
        }

        /// <summary>
        /// Unlike Value, the caller chooses the culture, which FormatStringStrategy relies on to
        /// resolve nested strings consistently.
        /// </summary>
        public string GetValue(CultureInfo culture)
        {
            ValidationHelper.IsNotNull(culture, "culture");

            return strategy.GetString(culture);
        }

        /// <summary>
        /// Two instances are equal when their texts match under the current UI culture, so a pair
        /// equal in one culture may differ in another. Comparison is ordinal through string.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as LocalizableString;
            if (other != null)
            {
                return string.Equals(Value, other.Value);
            }

            var otherString = obj as string;
            return otherString != null && string.Equals(Value, otherString);
        }

        /// <summary>
        /// Hashes the same culture-dependent text Equals compares, keeping the two consistent; a
        /// null text hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// returns the text representation of this localized string with the current UI culture
        /// </summary>
        /// <returns>text value with the current cultur</returns>
        public override string ToString()
        {
            return Value;
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Captures the text for the serializing thread's current UI culture; this is the only
            // text that gets written.
            this.serializedValue = this.Value;
        }

        [OnSerialized]
        private void OnSerialized(StreamingContext context)
        {
            // Clears the copy once writing is done so the live object keeps no stale text.
            this.serializedValue = null;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The deserialized object is pinned to the captured text, whatever strategy the sender
            // used.
            this.strategy = new NonLocalizedStringStrategy(this.serializedValue);
            this.serializedValue = null;
        }



        private sealed class ResourceLocalizationStringStrategy : ILocalizationStringStrategy
        {
            /// <summary>
            /// One cache for all instances, keyed by the resource type, so each type's
            /// ResourceManager property is read through reflection at most once per process.
            /// </summary>
            private static readonly IDictionary<Type, ResourceManager> resourceManagers = new ConcurrentDictionary<Type, ResourceManager>();

            private readonly Type type;
            private readonly string name;

            public ResourceLocalizationStringStrategy(Type type, string name)
            {
                ValidationHelper.IsNotNull(type, "type");
                ValidationHelper.IsNotNullOrWhiteSpace(name, "name");

                this.type = type;
                this.name = name;
            }

            public string GetString(CultureInfo culture)
            {
                ValidationHelper.IsNotNull(culture, "culture");

                ResourceManager resourceManager;
                // The first lookup runs without the lock for types already cached, which the
                // concurrent dictionary allows; the second lookup under the lock keeps two threads
                // from both calling Add for the same type, which would throw on the duplicate key.
                if (!resourceManagers.TryGetValue(this.type, out resourceManager))
                {
                    lock (resourceManagers)
                    {
                        if (!resourceManagers.TryGetValue(this.type, out resourceManager))
                        {
                            // Accepts public or non-public static properties named
                            // ResourceManager, the shape used by generated .resx accessor classes.
                            PropertyInfo resourceManagerProperty = this.type.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                            if (resourceManagerProperty == null)
                            {
                                throw new InvalidOperationException(StringHelper.FormatCurrentCulture(CommonResources.ResourceManagerPropertyNotFound, this.type.FullName));
                            }
                            // Static property, hence the null target; a value that isn't a
                            // ResourceManager fails this cast.
                            resourceManager = (ResourceManager)resourceManagerProperty.GetValue(null);
                            resourceManagers.Add(this.type, resourceManager);
                        }
                    }
                }
                // ResourceManager.GetString falls back through parent cultures and returns null
                // when the name is not found.
                return resourceManager.GetString(this.name, culture);
            }
        }

        /// <summary>
        /// The culture is checked but ignored; the same stored text is returned for every culture.
        /// </summary>
        private sealed class NonLocalizedStringStrategy : ILocalizationStringStrategy
        {
            private readonly string value;

            public NonLocalizedStringStrategy(string value)
            {
                this.value = value;
            }

            public string GetString(CultureInfo culture)
            {
                ValidationHelper.IsNotNull(culture, "culture");

                return this.value;
            }
        }

        /// <summary>
        /// Defers entirely to the translations object, which decides how a culture maps to text.
        /// </summary>
        private sealed class TranslationsLocalizationStringStrategy : ILocalizationStringStrategy
        {
            private readonly LocalizableStringTranslations translations;

            public TranslationsLocalizationStringStrategy(LocalizableStringTranslations translations)
            {
                ValidationHelper.IsNotNull(translations, "translations");

                this.translations = translations;
            }

            public string GetString(CultureInfo culture)
            {
                ValidationHelper.IsNotNull(culture, "culture");

                return this.translations.GetString(culture);
            }
        }

        /// <summary>
        /// The arguments array is kept by reference, so later changes to it by the caller show up
        /// in subsequent lookups.
        /// </summary>
        private sealed class FormatStringStrategy : ILocalizationStringStrategy
        {
            private readonly IFormatProvider formatProvider;
            private readonly LocalizableString format;
            private readonly object[] arguments;

            public FormatStringStrategy(IFormatProvider formatProvider, LocalizableString format, params object[] arguments)
            {
                ValidationHelper.IsNotNull(format, "format");
                ValidationHelper.IsNotNull(arguments, "arguments");

                this.formatProvider = formatProvider;
                this.format = format;
                this.arguments = arguments;
            }

            public string GetString(CultureInfo culture)
            {
                ValidationHelper.IsNotNull(culture, "culture");

                // The pattern is resolved with the lookup culture, not with formatProvider, which
                // only affects how argument values are rendered.
                string formatValue = format.GetValue(culture);

                // With no arguments, a pattern such as "{0}" or a lone brace is returned verbatim
                // instead of being parsed by string.Format.
                if (arguments.Length == 0)
                {
                    // Don't format if there is no formatting arguments, otherwise input may be corrupted
                    return formatValue;
                }

                // Resolved values go into a new array so the stored arguments keep their
                // LocalizableString entries for the next lookup in another culture.
                object[] argumentsValue = new object[arguments.Length];
                for (int i = 0; i < arguments.Length; i++)
                {
                    // For example, with arguments { FromResource(t, "Unit"), 5 } and culture
                    // fr-FR, element 0 becomes the fr-FR text of Unit and 5 passes through
                    // unchanged.
                    LocalizableString localizableString = arguments[i] as LocalizableString;
                    if (localizableString != null)
                    {
                        argumentsValue[i] = localizableString.GetValue(culture);
                        continue;
                    }

                    argumentsValue[i] = arguments[i];
                }
                // Throws FormatException if the resolved pattern references more arguments than
                // were supplied.
                return string.Format(this.formatProvider, formatValue, argumentsValue);
            }
        }

        
    }
}
