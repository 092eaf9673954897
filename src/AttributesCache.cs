/*
 * Caches the custom attributes of each reflection element and, as attributes are handed out, fills
 * in default error-message resources for validation attributes that have no message of their own.
 * Every public lookup goes through GetAllInternal. GetAll and Get also pass results through
 * Translate, while IsDefined only tests types.
 */
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Resources;
using FendaVia.Renrivan.DataAnnotations;

namespace FendaVia.Renrivan;

public static class AttributesCache
{
	/// <summary>
	/// Keyed by element and inherit choice, so each flag gets its own array.
	/// </summary>
	private static readonly ConcurrentDictionary<(ICustomAttributeProvider Element, bool Inherit), object[]> Attributes = new();
	private static readonly Type ResourceType = typeof(DataAnnotationsResources);
	private static readonly ResourceManager ResourceManager = new(ResourceType);

	public static TAttribute? Get<TAttribute>(ICustomAttributeProvider element, bool inherit) where TAttribute : Attribute
	{
		ValidationHelper.IsNotNull(element);
		// SingleOrDefault throws if the element carries more than one matching attribute.
		return GetAll<TAttribute>(element, inherit).SingleOrDefault();
	}

	public static TAttribute[] GetAll<TAttribute>(ICustomAttributeProvider element, bool inherit) where TAttribute : Attribute
	{
		ValidationHelper.IsNotNull(element);
		return GetAllInternal(element, inherit).Select(Translate).OfType<TAttribute>().ToArray();
	}

	public static Attribute[] GetAll(ICustomAttributeProvider element, bool inherit)
	{
		ValidationHelper.IsNotNull(element);
		return GetAll(element, typeof(Attribute), inherit);
	}

	public static Attribute[] GetAll(ICustomAttributeProvider element, Type attributeType, bool inherit)
	{
		ValidationHelper.IsNotNull(element);
		ValidationHelper.IsNotNull(attributeType);
		// Filtering happens before translation, unlike the generic overload, but both return only
		// instances of the requested type.
		return GetAllInternal(element, inherit).Where(attribute => attributeType.IsInstanceOfType(attribute)).Select(Translate).OfType<Attribute>().ToArray();
	}

	public static bool IsDefined(ICustomAttributeProvider element, Type attributeType, bool inherit)
	{
		ValidationHelper.IsNotNull(element!);
		ValidationHelper.IsNotNull(attributeType);

		object[] attributes = GetAllInternal(element, inherit);

		foreach (object att in attributes)
		{
			if (attributeType.IsInstanceOfType(att))
			{
				return true;
			}
		}

		return false;
	}

	private static object[] GetAllInternal(ICustomAttributeProvider element, bool inherit)
	{
		// The cached array and its attribute objects are shared across calls, so changes that
		// Translate makes stay in place for every later caller.
		return Attributes.GetOrAdd((element, inherit), key => key.Element.GetCustomAttributes(key.Inherit));
	}

	private static object Translate(object attribute)
	{
		if (attribute is ValidationAttribute att)
		{
			// Only attributes with no message and no resource name are touched. The resource key
			// is the attribute's type name, for example "RequiredAttribute".
			if (att.ErrorMessage is null && att.ErrorMessageResourceName is null)
			{
				string resourceName = att.GetType().Name;

				// If the resources have no string under that key, the attribute keeps its built-in
				// default message.
				if (ResourceManager.GetString(resourceName) is not null)
				{
					att.ErrorMessageResourceType = ResourceType;
					att.ErrorMessageResourceName = resourceName;
				}
			}

			return att;
		}

		return attribute;
	}
}
