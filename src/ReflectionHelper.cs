/*
 * Provides reflection utilities that cache their results for the whole process: resolving types
 * from names against the assemblies loaded in the current AppDomain, building short
 * assembly-qualified names, walking type hierarchies for generic base types, collecting properties
 * and fields across inheritance, reading properties out of lambda expressions, raising
 * PropertyChanged by reflection, creating instances and deep-cloning object graphs. Most lookups
 * store their answers in static ConcurrentDictionary caches keyed by Type. GetAllInheritedTypes
 * feeds GetGenericArgumentsOfType and IsAssignableFromGenericType, GetFields feeds DeepClone, and
 * GetConstructors feeds Instantiate, which IsCompatibleWith uses to obtain a target object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Text;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// All state is static and shared by every caller; apart from Types, no cache here ever has
    /// entries removed, so results live for the rest of the process.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ReflectionHelper
    {
        #region Fields

        /// <summary>
        /// Per type, the instance fields of the type and its base classes, built once by
        /// GetFieldsInternal.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IList<FieldInfo>> FieldsCache =
            new ConcurrentDictionary<Type, IList<FieldInfo>>();

        /// <summary>
        /// Resolved once when the class is initialized; GetDefaultValue closes it over a runtime
        /// Type so that default(T) can be obtained without a compile-time type argument.
        /// </summary>
        private static readonly MethodInfo GetDefaultValueGenericMethod = typeof (ReflectionHelper)
            .GetMethod(nameof(GetDefaultValueGeneric), BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod);

        /// <summary>
        /// Outer key is the object type, inner key the requested data member name; a name that
        /// matches no property is cached as null, so a miss is not searched again.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, ConcurrentDictionary<string, PropertyInfo>>
            GetPropertyFromDataMemberNameDictionary = new ConcurrentDictionary<Type, ConcurrentDictionary<string, PropertyInfo>>();

        /// <summary>
        /// Per type, the list built by GetAllInheritedTypes: the type, its interfaces, then the
        /// same list for each base class in turn.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, List<Type>> InheritedTypesDictionary =
            new ConcurrentDictionary<Type, List<Type>>();

        /// <summary>
        /// Caches IsAssignableFromGenericType answers per (type, generic definition) pair.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, ConcurrentDictionary<Type, bool>> IsAssignableFromGenericTypeDictionary =
            new ConcurrentDictionary<Type, ConcurrentDictionary<Type, bool>>();

        /// <summary>
        /// Caches IsGenericTypeEqual answers per (type, generic definition) pair.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, ConcurrentDictionary<Type, bool>> IsGenericTypeEqualDictionary =
            new ConcurrentDictionary<Type, ConcurrentDictionary<Type, bool>>();

        /// <summary>
        /// Per type, the merged property list built by GetPropertiesInternal; GetProperties returns
        /// this stored list itself.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IList<PropertyInfo>> PropertiesCache =
            new ConcurrentDictionary<Type, IList<PropertyInfo>>();

        /// <summary>
        /// Per type, the string built by GetShortTypeName.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, string> ShortTypeNames =
            new ConcurrentDictionary<Type, string>();

        /// <summary>
        /// Maps a requested type name to its resolved Type; GetType removes failed entries, so only
        /// successful resolutions stay here.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> Types =
            new ConcurrentDictionary<string, Type>();

        /// <summary>
        /// Simple assembly name to Assembly, used by the resolver in GetType; the field is
        /// replaced, not mutated, when new assemblies load.
        /// </summary>
        private static Lazy<IDictionary<string, Assembly>> assembliesNames;

        #endregion Fields

        /// <summary>
        /// Builds the lazy assembly map and keeps it current for as long as the process runs.
        /// </summary>
        static ReflectionHelper()
        {
            // Nothing is scanned until GetType first needs the map.
            assembliesNames = new Lazy<IDictionary<string, Assembly>>(GetCurrentDomainAssemblies);

            // The handler stays subscribed for the life of the AppDomain.
            AppDomain.CurrentDomain.AssemblyLoad += (sender, args) =>
                                                    {
                                                        // If the map has not been built yet, its first build
                                                        // will already see the new assembly, so there is
                                                        // nothing to refresh.
                                                        if (assembliesNames.IsValueCreated == false)
                                                            return;

                                                        // A fresh Lazy means the next lookup rescans every
                                                        // loaded assembly, including the one just loaded.
                                                        assembliesNames = new Lazy<IDictionary<string, Assembly>>(GetCurrentDomainAssemblies);
                                                    };
        }

        #region Methods

        /// <summary>
        /// Resolves a type name, assembly-qualified or not, and caches the result; it returns null
        /// for an unknown name unless throwOnError is set.
        /// </summary>
        public static Type GetType(string name, bool throwOnError)
        {
            // The resolver maps an assembly name to an already loaded assembly by simple name
            // only, ignoring version, culture and key; returning null for an unknown assembly
            // makes Type.GetType report the type as not found.
            Func<AssemblyName, Assembly> AssemblyResolver()
            {
                return assemblyName =>
                       {
                           // Keys are compared as stored, with the spelling of the first assembly
                           // met in each case-insensitive group.
                           return assembliesNames.Value.ContainsKey(assemblyName.Name) == false
                                      ? null
                                      : assembliesNames.Value[assemblyName.Name];
                       };
            }

            ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));

            // The Type.GetType argument is evaluated before GetOrAdd runs, so resolution happens
            // on every call; GetOrAdd then returns whichever value the dictionary already holds
            // for this name.
            var type = Types.GetOrAdd(name, Type.GetType(name, AssemblyResolver(), null));

            if (type == null)
            {
                // Failed lookups are taken back out so that a type from an assembly loaded later
                // can still be found by a later call.
                Types.TryRemove(name, out type);

                // The name is resolved again with throwing enabled, so the caller receives
                // Type.GetType's own exception describing the failure.
                if (throwOnError)
                    return Type.GetType(name, AssemblyResolver(), null, true);
            }

            return type;
        }

        /// <summary>
        /// Builds an assembly-qualified name without version, culture or public key token,
        /// recursing into generic arguments. For List&lt;int&gt;, with both types in the core
        /// library, it gives "System.Collections.Generic.List`1[[System.Int32, &lt;core&gt;]],
        /// &lt;core&gt;", where &lt;core&gt; is that library's simple name.
        /// </summary>
        public static string GetShortTypeName(this Type type)
        {
            ValidationHelper.IsNotNull(type, nameof(type));

            return ShortTypeNames.GetOrAdd(type, _ =>
                                                 {
                                                     var builder = new StringBuilder();

                                                     if (type.IsGenericType)
                                                     {
                                                         // The open definition supplies the backtick-arity
                                                         // name, such as "List`1", rather than the full
                                                         // closed name.
                                                         var typeDefinition = type.IsGenericTypeDefinition ? type : type.GetGenericTypeDefinition();
                                                         builder.Append(typeDefinition.FullName);

                                                         // An open definition gets no argument list; its
                                                         // result is just "Namespace.Name`N, Assembly".
                                                         if (type.IsGenericTypeDefinition == false)
                                                         {
                                                             builder.Append("[");
                                                             // Each argument is wrapped in its own brackets
                                                             // because it carries its own assembly name, and each
                                                             // goes through the same cache.
                                                             builder.Append(string.Join(",", type.GetGenericArguments().Select(g => "[" + GetShortTypeName(g) + "]").ToArray()));
                                                             builder.Append("]");
                                                         }
                                                     }
                                                     else
                                                         builder.Append(type.FullName);

                                                     builder.Append(", ");

                                                     // Parsing the full name keeps only the simple name
                                                     // and drops the version, culture and token.
                                                     var assemblyName = new AssemblyName(type.Assembly.FullName);
                                                     builder.Append(assemblyName.Name);

                                                     return builder.ToString();
                                                 });
        }

        /// <summary>
        /// For int? this returns int; any other type, including reference types, comes back
        /// unchanged.
        /// </summary>
        public static Type GetNonNullableType(this Type type)
        {
            ValidationHelper.IsNotNull(type, nameof(type));

            return Nullable.GetUnderlyingType(type) ?? type;
        }

        /// <summary>
        /// Finds, among the type, its interfaces and its base classes, the first one built from
        /// genericTypeDefinition and returns that one's type arguments. For string with
        /// IEnumerable&lt;&gt; it returns [char]; if nothing in the hierarchy matches it throws
        /// InvalidOperationException.
        /// </summary>
        public static Type[] GetGenericArgumentsOfType(
            this Type type, Type genericTypeDefinition)
        {
            ValidationHelper.IsNotNull(type, nameof(type));
            ValidationHelper.IsNotNull(genericTypeDefinition, nameof(genericTypeDefinition));
            // Only an open definition such as IEnumerable<> is accepted; a closed type like
            // IEnumerable<int> fails here with ArgumentException.
            ValidationHelper.IsTrue<ArgumentException>(genericTypeDefinition.IsGenericTypeDefinition, nameof(genericTypeDefinition.IsGenericTypeDefinition));

            var inheritedTypes = GetAllInheritedTypes(type);

            // Order matters when several constructions exist: the type itself and its interfaces
            // are checked before base classes, and the first match wins.
            foreach (var inheritedType in inheritedTypes)
                if (IsGenericTypeEqual(inheritedType, genericTypeDefinition))
                    return inheritedType.GetGenericArguments();

            throw new InvalidOperationException(CommonResources.ObjectDoesNotInheritFromGenericType.FormatCurrentCulture(type, genericTypeDefinition));
        }

        /// <summary>
        /// Answers whether the type, any interface it implements or any base class is a
        /// construction of the given open generic; each answer is cached per pair.
        /// </summary>
        public static bool IsAssignableFromGenericType(this Type type, Type genericTypeDefinition)
        {
            ValidationHelper.IsNotNull(type, nameof(type));
            ValidationHelper.IsNotNull(genericTypeDefinition, nameof(genericTypeDefinition));
            ValidationHelper.IsTrue<ArgumentException>(genericTypeDefinition.IsGenericTypeDefinition, nameof(genericTypeDefinition.IsGenericTypeDefinition));

            // An empty inner dictionary is created on every call, but GetOrAdd keeps only the
            // first one stored for this type.
            var isAssignableFromGenericTypeDictionary = IsAssignableFromGenericTypeDictionary.GetOrAdd(type, new ConcurrentDictionary<Type, bool>());

            return isAssignableFromGenericTypeDictionary.GetOrAdd(genericTypeDefinition, _ =>
            {
                var inheritedTypes = GetAllInheritedTypes(type);

                foreach (var inheritedType in inheritedTypes)
                    if (IsGenericTypeEqual(inheritedType, genericTypeDefinition))
                        return true;

                return false;
            });
        }

        /// <summary>
        /// Returns T for any type that implements IEnumerable&lt;T&gt;; arrays take their element
        /// type directly, other types go through the hierarchy search.
        /// </summary>
        public static Type GetElementEnumerableType(Type collectionType)
        {
            ValidationHelper.IsNotNull(collectionType, nameof(collectionType));
            // Types that implement only non-generic IEnumerable fail this precondition.
            ContractReboot.Requires<ArgumentException>(collectionType.IsAssignableFromGenericType(typeof(IEnumerable<>)), null);

            if (collectionType.IsArray)
                return collectionType.GetElementType();

            var genericArguments = collectionType.GetGenericArgumentsOfType(typeof(IEnumerable<>));

            // IEnumerable<> has exactly one type parameter, so the array from
            // GetGenericArgumentsOfType always holds one element.
            ContractReboot.Assume(genericArguments.Length == 1, null);

            return genericArguments[0];
        }

        /// <summary>
        /// Works only for properties and fields; any other member, such as a method, fails the cast
        /// and throws InvalidCastException.
        /// </summary>
        public static Type GetMemberType(MemberInfo memberInfo)
        {
            ValidationHelper.IsNotNull(memberInfo, nameof(memberInfo));

            var property = memberInfo as PropertyInfo;

            if (property != null)
                return property.PropertyType;

            return ((FieldInfo)memberInfo).FieldType;
        }

        /// <summary>
        /// Raises PropertyChanged on an object from outside it by reading the event's backing
        /// delegate field, named after the event, and calling each subscriber with the instance as
        /// sender.
        /// </summary>
        public static void RaisePropertyChanged(object instance, string propertyName)
        {
            ValidationHelper.IsNotNull(instance, nameof(instance));
            ValidationHelper.IsNotNull(propertyName, nameof(propertyName));

            Type type = instance.GetType();

            FieldInfo field;

            // Walks up from the runtime type, because the event may be declared on a base class
            // whose private field is not visible from derived types.
            do
            {
                field = type.GetField("PropertyChanged",
                                      BindingFlags.NonPublic | BindingFlags.Instance);

                if (field != null)
                    break;

                type = type.BaseType;
            }
            while (type != null && type != typeof(object));

            // Throws when no class in the chain has a non-public instance field named
            // PropertyChanged, for example when the event uses custom add and remove accessors.
            if (field == null)
                throw new InvalidOperationException(CommonResources.CouldNotFindPropertyChangedField);

            var value = (MulticastDelegate)field.GetValue(instance);

            // A null delegate means nobody is subscribed, so there is nothing to raise.
            if (value == null)
                return;

            // Each handler is invoked separately via reflection, in subscription order; an
            // exception from one handler is wrapped by MethodInfo.Invoke and stops the remaining
            // ones.
            foreach (var @delegate in value.GetInvocationList())
                @delegate.Method.Invoke(@delegate.Target, new object[] { instance,
                                        new PropertyChangedEventArgs(propertyName) });
        }

        /// <summary>
        /// Convenience overload for lambdas returning object; a value-typed property such as x
        /// =&gt; x.Age arrives wrapped in a Convert node, which the private GetProperty strips.
        /// </summary>
        public static PropertyInfo GetProperty<TInstance>(Expression<Func<TInstance, object>> property)
        {
            ValidationHelper.IsNotNull(property, nameof(property));

            return GetProperty<TInstance, object>(property);
        }

        /// <summary>
        /// Throws ArgumentException when the lambda body is not a property access, for example a
        /// field, a method call or a constant.
        /// </summary>
        public static PropertyInfo GetProperty<TInstance, T>(Expression<Func<TInstance, T>> property)
        {
            ValidationHelper.IsNotNull(property, nameof(property));

            PropertyInfo propertyInfo = GetProperty((LambdaExpression)property);

            if (propertyInfo == null)
                throw new ArgumentException(CommonResources.PropertyExpressionInvalid,
                                            "property");

            return propertyInfo;
        }

        /// <summary>
        /// Handles parameterless lambdas such as () =&gt; this.Name, where the property is read
        /// from a captured object.
        /// </summary>
        public static PropertyInfo GetProperty<T>(Expression<Func<T>> property)
        {
            ValidationHelper.IsNotNull(property, nameof(property));

            PropertyInfo propertyInfo = GetProperty((LambdaExpression)property);

            if (propertyInfo == null)
                throw new ArgumentException(CommonResources.PropertyExpressionInvalid,
                                            "property");

            return propertyInfo;
        }

        /// <summary>
        /// Same test as GetProperty but returns false instead of throwing.
        /// </summary>
        public static bool IsProperty<TInstance, T>(Expression<Func<TInstance, T>> expression)
        {
            ValidationHelper.IsNotNull(expression, nameof(expression));

            return GetProperty((LambdaExpression)expression) != null;
        }

        /// <summary>
        /// True only for a virtual method whose declaring type differs, by Name, from the type
        /// declaring its base definition; a virtual method introduced on its own type therefore
        /// returns false.
        /// </summary>
        public static bool IsOverridden(this MethodInfo method)
        {
            ValidationHelper.IsNotNull(method, nameof(method));

            Type declaringTypeDef = method.GetBaseDefinition().DeclaringType;
            Type declaringType = method.DeclaringType;

            return method.IsVirtual && declaringType.Name != declaringTypeDef.Name;
        }

        /// <summary>
        /// Reports true only for Nullable&lt;T&gt; constructions such as int?; reference types
        /// always give false.
        /// </summary>
        public static bool IsNullable(this Type type)
        {
            ValidationHelper.IsNotNull(type, nameof(type));

            if (type.IsGenericType &&
                type.GetGenericTypeDefinition() == typeof(Nullable<>))
                return true;

            return false;
        }

        /// <summary>
        /// Checks for DataMemberAttribute through AttributesCache, passing true for the inherit
        /// argument.
        /// </summary>
        public static bool IsDataMember(this MemberInfo member)
        {
            ValidationHelper.IsNotNull(member, nameof(member));

            return AttributesCache.IsDefined(member, typeof(DataMemberAttribute), true);
        }

        /// <summary>
        /// Returns the instance properties, public and non-public, of the type and its ancestors,
        /// most-derived first, computed once per type.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            ValidationHelper.IsNotNull(type, nameof(type));

            return PropertiesCache.GetOrAdd(type, GetPropertiesInternal);
        }

        /// <summary>
        /// Filters the cached list on every call and returns a new list each time.
        /// </summary>
        public static ICollection<PropertyInfo> GetDataMemberProperties(Type type) => GetProperties(type).Where(p => p.IsDataMember()).ToList();

        /// <summary>
        /// Maps a serialized data member name to its property: first by a DataMemberAttribute whose
        /// Name matches, then by the CLR property name. Results, including null for no match, are
        /// cached per type and name.
        /// </summary>
        public static PropertyInfo GetPropertyFromDataMemberName(Type objectType, string dataMemberName)
        {
            ValidationHelper.IsNotNull(objectType, nameof(objectType));
            ValidationHelper.IsNotNullOrWhiteSpace(dataMemberName, nameof(dataMemberName));

            var propertyFromDataMemberNameDictionary = GetPropertyFromDataMemberNameDictionary.GetOrAdd(objectType, new ConcurrentDictionary<string, PropertyInfo>());

            return propertyFromDataMemberNameDictionary.GetOrAdd(dataMemberName, _ =>
            {
                // SingleOrDefault throws InvalidOperationException when two properties carry the
                // same data member name.
                var propertyInfo = GetProperties(objectType)
                    .SingleOrDefault(property => AttributesCache.GetAll<DataMemberAttribute>(property, true).Any(attribute => attribute.Name == dataMemberName));

                // The name fallback covers DataMember attributes with no explicit Name, which
                // serialize under the property name.
                if (propertyInfo == null)
                    propertyInfo = GetProperties(objectType).SingleOrDefault(p => p.Name == dataMemberName);

                return propertyInfo;
            });
        }

        /// <summary>
        /// Returns null for reference types and a boxed default for value types, for example 0 for
        /// int or false for bool, by invoking default(T) through reflection.
        /// </summary>
        public static object GetDefaultValue(Type classType)
        {
            ValidationHelper.IsNotNull(classType, nameof(classType));

            return GetDefaultValueGenericMethod.MakeGenericMethod(classType).Invoke(null, null);
        }

        /// <summary>
        /// Returns the instance fields, public and non-public, declared on the type and each base
        /// class, computed once per type.
        /// </summary>
        public static IEnumerable<FieldInfo> GetFields(Type type)
        {
            ValidationHelper.IsNotNull(type, nameof(type));

            return FieldsCache.GetOrAdd(type, GetFieldsInternal);
        }

        #endregion Methods

        #region Private Methods

        private static T GetDefaultValueGeneric<T>()
        {
            return default(T);
        }

        /// <summary>
        /// Returns the property accessed in the lambda body, or null when the body is anything else
        /// or the member is a field.
        /// </summary>
        private static PropertyInfo GetProperty(LambdaExpression property)
        {
            Expression operand;

            var unaryExpression = property.Body as UnaryExpression;

            // Only a Convert node is unwrapped, the boxing added when a value-typed property is
            // returned as object; other unary nodes are left as they are and yield null.
            if (unaryExpression != null &&
                unaryExpression.NodeType == ExpressionType.Convert)
                operand = unaryExpression.Operand;
            else
                operand = property.Body;

            var memberExpression = operand as MemberExpression;

            if (memberExpression == null)
                return null;

            return memberExpression.Member as PropertyInfo;
        }

        /// <summary>
        /// Cache factory: fills a new list by walking the hierarchy.
        /// </summary>
        private static IList<PropertyInfo> GetPropertiesInternal(Type type)
        {
            var properties = new List<PropertyInfo>();

            GetProperties(type, properties);

            return properties;
        }

        /// <summary>
        /// Appends declared properties level by level, most-derived first. For classes, a property
        /// already collected with the same name and index parameter types hides the base version,
        /// so an override appears once. For interfaces, properties are added without that check and
        /// inherited interfaces are visited recursively.
        /// </summary>
        private static void GetProperties(Type type, IList<PropertyInfo> results)
        {
            var properties = type.GetProperties(BindingFlags.Instance |
                                                BindingFlags.Public |
                                                BindingFlags.NonPublic |
                                                BindingFlags.DeclaredOnly);

            // Interfaces have no BaseType, so their ancestors come from GetInterfaces instead.
            if (type.IsInterface)
            {
                results.AddRange(properties);

                foreach (var interfaceType in type.GetInterfaces())
                    GetProperties(interfaceType, results);
            }
            else if (type.BaseType != null)
            {
                foreach (var property in properties)
                    if (results.Any(existingProperty => IsSameProperty(existingProperty, property)) == false)
                        results.Add(property);

                // Recursing after adding ensures derived declarations are already present when
                // base ones are checked.
                GetProperties(type.BaseType, results);
            }
        }

        /// <summary>
        /// http://stackoverflow.com/questions/8493978/duplicate-of-propertyinfo-when-using-getproperties-with-inheritance
        /// </summary>
        private static bool IsSameProperty(PropertyInfo first, PropertyInfo second)
        {
            // Name and the ordered list of index parameter types together identify a property; a
            // plain property has no index parameters, so name alone decides.
            if (first.Name != second.Name)
                return false;

            var firstParameters = first.GetIndexParameters();
            var secondParameters = second.GetIndexParameters();

            if (firstParameters.Length != secondParameters.Length)
                return false;

            // The parameter types are compared, so an indexer redeclared or overridden in a
            // derived class matches its base version.
            for (int i = 0; i < firstParameters.Length; i++)
                if (firstParameters[i].ParameterType != secondParameters[i].ParameterType)
                    return false;

            return true;
        }

        /// <summary>
        /// Cache factory: fills a new list by walking the hierarchy.
        /// </summary>
        private static IList<FieldInfo> GetFieldsInternal(Type type)
        {
            var fields = new List<FieldInfo>();

            GetFields(type, fields);

            return fields;
        }

        /// <summary>
        /// Same walk as the property version, but a field is skipped only when the identical
        /// FieldInfo is already present; fields of the same name on different levels are all kept,
        /// since each is separate storage that DeepClone must copy.
        /// </summary>
        private static void GetFields(Type type, IList<FieldInfo> results)
        {
            var fields = type.GetFields(BindingFlags.Instance |
                                                BindingFlags.Public |
                                                BindingFlags.NonPublic |
                                                BindingFlags.DeclaredOnly);

            if (type.IsInterface)
            {
                results.AddRange(fields);

                foreach (var interfaceType in type.GetInterfaces())
                    GetFields(interfaceType, results);
            }
            else if (type.BaseType != null)
            {
                foreach (var field in fields)
                    if (results.Any(existingField => existingField == field) == false)
                        results.Add(field);

                GetFields(type.BaseType, results);
            }
        }

        /// <summary>
        /// True when the type is a construction of the open definition, or is that definition
        /// itself, such as List&lt;int&gt; or List&lt;&gt; against List&lt;&gt;. Non-generic types
        /// always give false.
        /// </summary>
        private static bool IsGenericTypeEqual(Type type, Type genericTypeDefinition)
        {
            var isGenericTypeEqual = IsGenericTypeEqualDictionary.GetOrAdd(type, new ConcurrentDictionary<Type, bool>());

            // The comparison is evaluated before GetOrAdd, but only the first stored value is kept
            // for the pair.
            return isGenericTypeEqual.GetOrAdd(genericTypeDefinition, type.IsGenericType && type.GetGenericTypeDefinition() == genericTypeDefinition);
        }

        /// <summary>
        /// Builds the list recursively, reusing each base class's cached list. Interfaces can
        /// appear more than once, since GetInterfaces already includes inherited ones; callers only
        /// search for a first match, so repeats do no harm.
        /// </summary>
        private static List<Type> GetAllInheritedTypes(Type type)
        {
            return InheritedTypesDictionary.GetOrAdd(type, _ =>
                                                           {
                                                               var inheritedTypes = new List<Type>();

                                                               inheritedTypes.Add(type);

                                                               foreach (var @interface in type.GetInterfaces())
                                                                   inheritedTypes.Add(@interface);

                                                               if (type.BaseType != null)
                                                                   foreach (var inheritedType in GetAllInheritedTypes(type.BaseType))
                                                                       inheritedTypes.Add(inheritedType);

                                                               return inheritedTypes;
                                                           });
        }

        /// <summary>
        /// Yields instance constructors, public or not, whose parameter count equals the argument
        /// count and whose parameters accept each argument type. A null entry matches any
        /// parameter: for (object, string) and arguments ("a", null), the types are [string, null]
        /// and the constructor matches.
        /// </summary>
        private static IEnumerable<ConstructorInfo> GetConstructors(Type type, Type[] parametersType)
        {
            foreach (var constructor in
                type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(constructor => constructor.GetParameters().Length == parametersType.Length))
            {
                var parameters = constructor.GetParameters();

                int i;

                // The loop breaks on the first mismatch; reaching the end with i equal to the
                // parameter count means every argument fitted.
                for (i = 0; i < parameters.Length; i++)
                    if (parametersType[i] != null && !parameters[i].ParameterType.IsAssignableFrom(parametersType[i]))
                        break;

                if (i == parameters.Length)
                    yield return constructor;
            }
        }

        /// <summary>
        /// Groups loaded assemblies by simple name ignoring case and keeps the first one in each
        /// group, so two assemblies that differ only by version or name casing produce one entry.
        /// </summary>
        private static IDictionary<string, Assembly> GetCurrentDomainAssemblies() => AppDomain.CurrentDomain.GetAssemblies()
            .GroupBy(assembly => assembly.GetName().Name, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.First());

        #endregion Private Methods

        #region Extensions

        /// <summary>
        /// Tests whether the method can be bound to the delegate type; CreateDelegate with
        /// throwOnBindFailure set to false returns null instead of throwing on a mismatch.
        /// </summary>
        public static bool IsCompatibleWith(this MethodInfo method, Type type)
        {
            ValidationHelper.IsNotNull(method, nameof(method));
            ValidationHelper.IsNotNull(type, nameof(type));

            Delegate compatible;

            if (method.IsStatic)
                compatible = Delegate.CreateDelegate(type, method, false);
            else
            {
                // An instance method needs a target object; one is obtained by running a
                // parameterless constructor when exactly one matches, otherwise by allocating
                // without any constructor.
                object instance = InstantiateOrGetUninitialized(method.DeclaringType);

                compatible = Delegate.CreateDelegate(type, instance, method, false);
            }

            if (compatible == null)
                return false;

            return true;
        }

        /// <summary>
        /// Creates the type through its parameterless constructor, or, when none matches, returns a
        /// zeroed object with no constructor run.
        /// </summary>
        public static object InstantiateOrGetUninitialized(this Type type)
        {
            ValidationHelper.IsNotNull(type, nameof(type));

            return Instantiate(type, new object[] { }, true);
        }

        /// <summary>
        /// Creates the type through the single constructor that matches the argument types,
        /// throwing InvalidOperationException if none or several match.
        /// </summary>
        public static object Instantiate(this Type type, params object[] parameters)
        {
            ValidationHelper.IsNotNull(type, nameof(type));
            ValidationHelper.IsNotNull(parameters, nameof(parameters));

            return Instantiate(type, parameters, false);
        }

        /// <summary>
        /// Abstract classes, interfaces and static classes, which are abstract in reflection, give
        /// false.
        /// </summary>
        public static bool IsInstantiable(this Type type)
        {
            ValidationHelper.IsNotNull(type, nameof(type));

            if (type.IsAbstract)
                return false;

            if (type.IsInterface)
                return false;

            return true;
        }

        /// <summary>
        /// Copies an object graph: arrays element by element and other objects field by field,
        /// recursing into each value. Nulls are left as the clone's defaults, and no constructor of
        /// a cloned class is run.
        /// </summary>
        public static T DeepClone<T>(T instance)
            where T : class
        {
            ValidationHelper.IsNotNull(instance, nameof(instance));

            Type instanceType = instance.GetType();

            // Value-types and string manage deep cloning by default
            if (instanceType.IsValueType || instanceType == typeof(string))
                return instance;

            if (instanceType.IsArray)
            {
                var elementType = instanceType.GetElementType();
                var array = instance as Array;
                // The clone is a new one-dimensional array of the same element type and length;
                // elements that are null stay null.
                var clonedArray = Array.CreateInstance(elementType, array.Length);

                for (var i = 0; i < array.Length; i++)
                {
                    var value = array.GetValue(i);
                    // Elements are typed object here, so the recursive call works on each
                    // element's runtime type.
                    if (value != null) clonedArray.SetValue(DeepClone(value), i);
                }

                return (T)(object)clonedArray;
            }

            // Allocating without a constructor means constructor logic and field initializers do
            // not run; every field is filled from the original instead.
            var cloned = FormatterServices.GetUninitializedObject(instanceType);

            // GetFields includes private fields of base classes, so inherited state is copied too.
            foreach (var field in GetFields(instanceType))
            {
                var fieldValue = field.GetValue(instance);

                if (fieldValue != null)
                    field.SetValue(cloned, DeepClone(fieldValue));
            }

            return (T)cloned;
        }

        #endregion Extensions

        /// <summary>
        /// Shared core of both public creation paths; the flag chooses between returning an
        /// uninitialized object and throwing when constructor matching does not find exactly one.
        /// </summary>
        private static object Instantiate(Type type, object[] parameters, bool uninitializedIfNoConstructor)
        {
            ValidationHelper.IsNotNull(type, nameof(type));
            ValidationHelper.IsNotNull(parameters, nameof(parameters));

            // Primitives such as int are created with their default value, and any supplied
            // arguments are not used.
            if (type.IsPrimitive)
                return Activator.CreateInstance(type);

            // A null argument carries no type, so it is recorded as null and matches any parameter
            // in GetConstructors.
            var parametersType = parameters
                .Select(argument => argument == null ? null : argument.GetType())
                .ToArray();

            var constructors = GetConstructors(type, parametersType).ToArray();
            object instance = null;

            // Exactly one match is required; several matches, for example from null arguments
            // fitting multiple overloads, are treated like no match.
            if (constructors.Length == 1)
                instance = constructors[0].Invoke(parameters);
            else if (uninitializedIfNoConstructor)
                instance = FormatterServices.GetUninitializedObject(type);

            if (instance != null)
                return instance;

            throw new InvalidOperationException(CommonResources.NoConstructorMatching.FormatCurrentCulture(type));
        }
    }
}
