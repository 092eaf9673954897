using System;
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Defines a set of settings related to an RENRIVAN application deployment on a site.
    /// </summary>
    /// <remarks>
    /// <para>The terms "Application Site" refers to the settings defined in this class.</para>
    /// <para>In very simple scenario, there is a single application site, and it is even possible to not define any setting: the
    /// application site instance used is the one obtains by the <see cref="Default"/>.</para>
    /// <para>The <see cref="Id"/> of an application site must be unique per storage system: assigning same identifier to two
    /// different applications site instances will mix their resources (like RENRIVAN Tasks and Sensors) into a same storage.</para>
    /// </remarks>
    [Serializable]
    [DataContract(Namespace = "http://schemas.vendor.example/renrivan/1.0.0")]
    public class SiteApplication
    {
        /// <summary>
        /// Maximum length of the <see cref="Name"/> property.
        /// </summary>
        public const int NameMaximumLength = 100;

        /// <summary>
        /// Very basic site, who's primary key identifier is set to 1 and name is the default site application name.
        /// </summary>
        private static readonly SiteApplication @default = new SiteApplication(1, CommonResources.DefaultSiteApplicationName);

        /// <summary>
        /// A date time zone info.
        /// </summary>
        [NonSerialized]
        private TimeZoneInfo timeZone;

        /// <summary>
        /// A serialized version of the <see cref="TimeZoneInfo"/> of this site.
        /// </summary>
        [DataMember(Name = "TimeZone")]
        private SerializedTimeZoneInfo serializedTimeZone;

        /// <summary>
        /// The database primary key identifier.
        /// </summary>
        [DataMember(Name = "Id")]
        private int id;

        /// <summary>
        /// The name of the application.
        /// </summary>
        [DataMember(Name = "Name")]
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteApplication"/> class.
        /// </summary>
        /// <param name="name">The name of the application.</param>
        /// <param name="timeZone">The time zone of the application.</param>
        public SiteApplication(string name, TimeZoneInfo timeZone)
        {
            // This constructor leaves id at 0, so the instance is new and reading Id throws until
            // an id is assigned.
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");
            // Names longer than NameMaximumLength (100 characters) are rejected with
            // ArgumentOutOfRangeException.
            ContractReboot.Requires<ArgumentOutOfRangeException>(name.Length <= NameMaximumLength);
            ValidationHelper.IsNotNull(timeZone, "timeZone");

            this.name = name;
            this.timeZone = timeZone;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteApplication"/> class.
        /// </summary>
        /// <param name="id">The database primary key identifier of the application.</param>
        /// <param name="name">The name of the application.</param>
        public SiteApplication(int id, string name)
            : this(id, name, TimeZoneInfo.Utc)
        {
            // These checks run after the chained constructor has already validated the same
            // values, so they never fail on their own.
            ValidationHelper.IsValidId(id, "id");
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");
            ContractReboot.Requires<ArgumentOutOfRangeException>(name.Length <= NameMaximumLength);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteApplication"/> class.
        /// </summary>
        /// <param name="id">The database primary key identifier of the application.</param>
        /// <param name="name">The name of the application.</param>
        /// <param name="timeZone">The time zone of the application.</param>
        public SiteApplication(int id, string name, TimeZoneInfo timeZone)
        {
            ValidationHelper.IsValidId(id, "id");
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");
            ContractReboot.Requires<ArgumentOutOfRangeException>(name.Length <= NameMaximumLength);
            ValidationHelper.IsNotNull(timeZone, "timeZone");

            this.id = id;
            this.name = name;
            this.timeZone = timeZone;
        }

        /// <summary>
        /// Gets the default site.
        /// </summary>
        /// <value>The <see cref="SiteApplication"/> instance.</value>
        public static SiteApplication Default
        {
            get
            {
                return @default;
            }
        }

        /// <summary>
        /// Gets or sets the database primary key identifier of this application.
        /// </summary>
        /// <value>The identifier; reading it throws when this instance <see cref="IsNew"/>.</value>
        public int Id
        {
            get
            {
                // A new site has id 0, and its identifier is not readable until one is assigned.
                ValidationHelper.IsFalse<InvalidOperationException>(this.IsNew, "IsNew");
                return this.id;
            }

            set
            {
                // Id can only be set to a value that passes IsValidId, so a site cannot be made
                // new again through this setter.
                ValidationHelper.IsValidId(value, "value");
                this.id = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of this application.
        /// </summary>
        /// <value>A <see cref="String"/> with a maximum length of <see cref="NameMaximumLength"/>.</value>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // The setter accepts an empty or whitespace name, unlike the constructors, because
                // only null and the length limit are checked.
                ValidationHelper.IsNotNull(value, "value");
                ContractReboot.Requires<ArgumentOutOfRangeException>(value.Length >= 0 && value.Length <= SiteApplication.NameMaximumLength);
                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets the time zone of this application.
        /// </summary>
        /// <value>The <see cref="TimeZoneInfo"/> instance; after deserialization without a time zone, <see cref="TimeZoneInfo.Utc"/>.</value>
        public TimeZoneInfo TimeZone
        {
            get
            {
                return this.timeZone;
            }

            set
            {
                ValidationHelper.IsNotNull(value, "value");
                this.timeZone = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SiteApplication"/> is new.
        /// </summary>
        /// <value><c>true</c> if this <see cref="SiteApplication"/> is new; otherwise, <c>false</c>.</value>
        /// <remarks>An instance is considered to be new when <see cref="Id"/> is 0.</remarks>
        public bool IsNew
        {
            get
            {
                // Zero is the marker for a site without a database identifier.
                if (this.id == 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Called when the serialization of SiteApplication starts.
        /// </summary>
        /// <param name="context">The context of the serialization.</param>
        [OnSerializing]
        private void OnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            // TimeZoneInfo is not written directly; only its Id and display name travel, in the
            // temporary serializedTimeZone field.
            this.serializedTimeZone = new SerializedTimeZoneInfo(this.TimeZone);
        }

        /// <summary>
        /// Called when the serialization of SiteApplication is completed.
        /// </summary>
        /// <param name="context">The context of the serialization.</param>
        [OnSerialized]
        private void OnSerialized(System.Runtime.Serialization.StreamingContext context)
        {
            // The temporary field is cleared after writing so it does not hold a stale copy of the
            // time zone.
            this.serializedTimeZone = null;
        }

        /// <summary>
        /// Called when the deserialization of SiteApplication is completed.
        /// </summary>
        /// <param name="context">The context of the serialization.</param>
        [OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (this.serializedTimeZone == null)
            {
                // Data written without a time zone, such as from an older contract, falls back to
                // UTC so TimeZone is never null after reading.
                this.timeZone = TimeZoneInfo.Utc;
            }
            else
            {
                // FindSystemTimeZoneById throws when the machine reading the data does not know
                // the stored zone id.
                this.timeZone = TimeZoneInfo.FindSystemTimeZoneById(this.serializedTimeZone.Id);
                this.serializedTimeZone = null;
            }
        }

        /// <summary>
        /// Defines a data contract serializer for <see cref="TimeZoneInfo"/>.
        /// </summary>
        [Serializable]
        [DataContract(Namespace = "http://schemas.vendor.example/renrivan/1.0.0")]
        private sealed class SerializedTimeZoneInfo
        {
            /// <summary>
            /// Id of the time-zone.
            /// </summary>
            [DataMember(Name = "Id")]
            private readonly string id;

            /// <summary>
            /// Display name of the time-zone.
            /// </summary>
            [DataMember(Name = "DisplayName")]
            private readonly string displayName;

            /// <summary>
            /// Initializes a new instance of the <see cref="SerializedTimeZoneInfo"/> class.
            /// </summary>
            /// <param name="timeZone">The <see cref="TimeZoneInfo"/> to serialize.</param>
            public SerializedTimeZoneInfo(TimeZoneInfo timeZone)
            {
                // DisplayName is written for reading the payload only; OnDeserialized restores the
                // zone from Id alone.
                this.id = timeZone.Id;
                this.displayName = timeZone.DisplayName;
            }

            /// <summary>
            /// Gets the time-zone identifier.
            /// </summary>
            public string Id
            {
                get
                {
                    return this.id;
                }
            }

            /// <summary>
            /// Gets the time-zone display name.
            /// </summary>
            public string DisplayName
            {
                get
                {
                    return this.displayName;
                }
            }
        }
    }
}
