/*
 * Resolves human-readable names for members and enumeration values from attributes, which are read
 * through AttributesCache, falling back to the plain member name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;

namespace FendaVia.Renrivan;

public static class AttributeHelper
{
	public static LocalizableString GetDisplayName(MemberInfo member)
	{
		ValidationHelper.IsNotNull(member);

		var localizableDisplayNameAttribute = AttributesCache.Get<LocalizableDisplayNameAttribute>(member, true);
		// Precedence: localizable display name, then DisplayName, then a non-empty DataMember
		// name, then the member's own name.
		if (localizableDisplayNameAttribute != null && localizableDisplayNameAttribute.DisplayName != null)
		{
			return localizableDisplayNameAttribute.LocalizableDisplayName;
		}

		var displayNameAttribute = AttributesCache.Get<DisplayNameAttribute>(member, true);
		if (displayNameAttribute != null && displayNameAttribute.DisplayName != null)
		{
			return LocalizableString.FromString(displayNameAttribute.DisplayName);
		}

		var dataMemberAttribute = AttributesCache.Get<DataMemberAttribute>(member, true);
		// An empty DataMember name is skipped just like a missing one.
		if (dataMemberAttribute != null && !string.IsNullOrEmpty(dataMemberAttribute.Name))
		{
			return LocalizableString.FromString(dataMemberAttribute.Name);
		}

		return LocalizableString.FromString(member.Name);
	}

	public static LocalizableString GetDisplayName<TInstance>(Expression<Func<TInstance, object>> property)
	{
		ValidationHelper.IsNotNull(property);

		// The lambda is reduced to its PropertyInfo and then resolved by the member overload.
		return GetDisplayName(ReflectionHelper.GetProperty(property));
	}

	/// <summary>
	/// Gets the display value of an enumeration member: its localizable enumeration member display name,
	/// else its Display name, else its name.
	/// </summary>
	public static LocalizableString GetDisplayValue(this Enum value)
	{
		ValidationHelper.IsNotNull(value);

		var name = value.ToString();
		// A value that is not a single named member has no matching field. For example, an
		// undefined number such as 5 prints as "5", and a flags combination prints as "A, B".
		// Either case returns that text.
		var field = value.GetType().GetField(name);
		if (field == null)
		{
			return LocalizableString.FromString(name);
		}

		// Attributes are read without inheritance, since enum fields have none to inherit.
		var localizableAttribute = AttributesCache.Get<LocalizableEnumMemberDisplayNameAttribute>(field, false);
		if (localizableAttribute != null)
		{
			return localizableAttribute.LocalizableDisplayName;
		}

		var displayAttribute = AttributesCache.Get<DisplayAttribute>(field, false);
		// The member name is used when DisplayAttribute is absent or its name is not set.
		return LocalizableString.FromString(displayAttribute?.GetName() ?? name);
	}
}
