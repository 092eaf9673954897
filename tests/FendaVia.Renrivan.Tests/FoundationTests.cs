/*
 * Unit tests for the foundation helpers: argument validation, contract checks, string, math and
 * reflection helpers, sequence extensions, localizable strings and type switching. Helpers are
 * called with good input, which must return quietly, and with bad input, asserting the exact
 * exception type and, where it matters, ParamName or message text. Tests that depend on number
 * formatting set CurrentCulture and restore it in a finally block.
 */
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Runtime.Serialization;
using FendaVia.Renrivan;
using Xunit;

namespace FendaVia.Renrivan.Tests;

public class ValidationHelperTests
{
    [Fact]
    public void ChecksThrowTheirExceptionTypesAndPassGoodInput()
    {
        var a = new object();
        ValidationHelper.IsNotNull(a, "a");
        ValidationHelper.IsNotNullOrWhiteSpace("x");
        ValidationHelper.IsValidId(1);
        ValidationHelper.AreSame(a, a);
        ValidationHelper.AreNotSame(a, new object());

        // The name passed in becomes ParamName. Nullable value types are checked as well.
        var nullException = Assert.Throws<ArgumentNullException>(() => ValidationHelper.IsNotNull((string)null, "name"));
        Assert.Equal("name", nullException.ParamName);
        Assert.Throws<ArgumentNullException>(() => ValidationHelper.IsNotNull((int?)null));
        Assert.Throws<ArgumentNullException>(() => ValidationHelper.IsNotNullOrWhiteSpace(null));
        Assert.Throws<ArgumentException>(() => ValidationHelper.IsNotNullOrWhiteSpace(" "));
        // IsNotEmpty rejects "" but lets null through, unlike IsNotNullOrWhiteSpace, which rejects
        // both null and whitespace.
        Assert.Throws<ArgumentException>(() => ValidationHelper.IsNotEmpty(""));
        ValidationHelper.IsNotEmpty(null);
        // An id of 0 is rejected, while 1 passes.
        Assert.Throws<ArgumentException>(() => ValidationHelper.IsValidId(0, "id"));
        Assert.Throws<ArgumentException>(() => ValidationHelper.AreSame(a, new object()));
        Assert.Throws<ArgumentException>(() => ValidationHelper.AreNotSame(a, a));
    }

    [Fact]
    public void RequireCarriesMessagesAndArgumentNames()
    {
        // IsGreaterThan(1, 2) fails, so the first value must exceed the second, and the name is
        // carried as ParamName. IsZero puts the offending value in its message.
        var range = Assert.Throws<ArgumentOutOfRangeException>(() => ValidationHelper.IsGreaterThan(1, 2, "count"));
        Assert.Equal("count", range.ParamName);
        var zero = Assert.Throws<ArgumentException>(() => ValidationHelper.IsZero(5, "n"));
        Assert.Contains("equal to 5", zero.Message);
        // 42 is not a member of SortOrder.
        Assert.Throws<InvalidEnumArgumentException>(() => ValidationHelper.IsDefined((SortOrder)42));
        Assert.Throws<InvalidOperationException>(() => ValidationHelper.IsTrue<InvalidOperationException>(false));
        // A Local time fails the UTC check. ContainsMilliseconds throws when a time has a
        // millisecond part and passes a whole-second time.
        Assert.Throws<ArgumentException>(() => ValidationHelper.IsUtcDateTime(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Local)));
        Assert.Throws<ArgumentException>(() => ValidationHelper.ContainsMilliseconds(new DateTime(2024, 1, 1, 0, 0, 0, 5)));
        ValidationHelper.ContainsMilliseconds(new DateTime(2024, 1, 1));
    }
}

public class ContractRebootTests
{
    [Fact]
    public void ContractsThrowOnFalseConditions()
    {
        ContractReboot.Requires<ArgumentNullException>(true);
        // When the condition is false, Requires<T> throws T, and the string becomes ParamName for
        // ArgumentNullException.
        var exception = Assert.Throws<ArgumentNullException>(() => ContractReboot.Requires<ArgumentNullException>(false, "value"));
        Assert.Equal("value", exception.ParamName);
        Assert.Throws<InvalidOperationException>(() => ContractReboot.Requires<InvalidOperationException>(false, "broken", null));
        // Assert and Assume throw ArgumentException, and Assert's message starts with "Assert
        // failed: " followed by the given text.
        var assertion = Assert.Throws<ArgumentException>(() => ContractReboot.Assert(false, "checked", "x"));
        Assert.StartsWith("Assert failed: checked", assertion.Message);
        Assert.Throws<ArgumentException>(() => ContractReboot.Assume(false));
        Assert.True(ContractReboot.ForAll(new[] { 2, 4 }, i => i % 2 == 0));
        // ForAll and Exists take either a sequence or a start and end with a predicate. ForAll(0,
        // 5, i < 4) is false because 4 is in the range.
        Assert.False(ContractReboot.ForAll(0, 5, i => i < 4));
        Assert.True(ContractReboot.Exists(new[] { 1, 2 }, i => i == 2));
        Assert.False(ContractReboot.Exists(0, 3, i => i > 5));
    }
}

public class StringHelperTests
{
    [Fact]
    public void FormatsCasesAndTruncates()
    {
        var saved = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            // fr-FR uses a comma as decimal separator, so only the current-culture form gives
            // "1,5".
            Assert.Equal("1,5", "{0}".FormatCurrentCulture(1.5));
            Assert.Equal("1.5", "{0}".FormatInvariantCulture(1.5));
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }

        Assert.Equal("hello", "Hello".ToLowerFirstLetter());
        Assert.Equal("Hello", "hello".ToUpperFirstLetter());
        // An empty string has no first letter to change, so it throws.
        Assert.Throws<ArgumentException>(() => "".ToUpperFirstLetter());
        // Truncate cuts to the given length and leaves shorter strings unchanged.
        Assert.Equal("ab", "abc".Truncate(2));
        Assert.Equal("abc", "abc".Truncate(5));
        Assert.Equal("(null)", StringHelper.ToString(null));
    }
}

public class MathHelperTests
{
    [Fact]
    public void PercentileDigitsAndPrecision()
    {
        // The values run from 10 down to 1, yet 0 gives the minimum, 1 the maximum and 0.25 gives
        // 3, so input order does not matter.
        var values = Enumerable.Range(1, 10).Select(i => (double)i).Reverse();
        Assert.Equal(3, MathHelper.GetPercentileValue(values, 0.25));
        Assert.Equal(1, MathHelper.GetPercentileValue(values, 0));
        Assert.Equal(10, MathHelper.GetPercentileValue(values, 1));
        // An empty sequence throws ArgumentException whose message names GetPercentileValue, and a
        // percentile of 2 is out of range.
        var error = Assert.Throws<ArgumentException>(() => MathHelper.GetPercentileValue(Array.Empty<double>(), 0.5));
        Assert.Contains("GetPercentileValue", error.Message);
        Assert.Throws<ArgumentOutOfRangeException>(() => MathHelper.GetPercentileValue(values, 2));

        var saved = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // 1.2345 has more than two decimal digits and 3.0 does not.
            Assert.True(MathHelper.HasMoreDigits(1.2345, 2));
            Assert.False(MathHelper.HasMoreDigits(3.0, 2));
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }

        // Floor drops digits past the given decimals, so 134.09999 becomes 134.09 and -1.239
        // becomes -1.23. The double check uses 10 digits of precision.
        Assert.Equal(134.09m, MathHelper.Floor(134.09999m, 2));
        Assert.Equal(-1.23, MathHelper.Floor(-1.239, 2), 10);
    }
}

public class ReflectionHelperTests
{
    [DataContract]
    public class Sample
    {
        public Sample() { }

        public Sample(string name) { this.Name = name; }

        [DataMember(Name = "n")]
        public string Name { get; set; }

        public int[] Values { get; set; }
    }

    /// <summary>
    /// Counted and Recounted each have a private field named count, so a deep clone has to copy the
    /// base and derived fields separately.
    /// </summary>
    public class Counted
    {
        private int count;

        public Counted(int count) { this.count = count; }

        public int BaseCount => this.count;
    }

    public sealed class Recounted : Counted
    {
        private int count;

        public Recounted(int baseCount, int count) : base(baseCount) { this.count = count; }

        public int OwnCount => this.count;
    }

    [Fact]
    public void FindsTypesPropertiesDefaultsAndCreatesObjects()
    {
        // GetType resolves a type from its full name plus assembly name, from its
        // assembly-qualified name, and even with a version that does not match the loaded
        // assembly.
        Assert.Equal(typeof(Sample), ReflectionHelper.GetType(typeof(Sample).FullName + ", FendaVia.Renrivan.Tests", false));
        Assert.Equal(typeof(Sample), ReflectionHelper.GetType(typeof(Sample).AssemblyQualifiedName, false));
        Assert.Equal(typeof(Sample), ReflectionHelper.GetType(typeof(Sample).FullName + ", FendaVia.Renrivan.Tests, Version=9.9.9.9", false));
        // An unknown type gives null when the second argument is false, and a whitespace name
        // throws.
        Assert.Null(ReflectionHelper.GetType("No.Such.Type, Nowhere", false));
        Assert.Throws<ArgumentException>(() => ReflectionHelper.GetType(" ", false));

        // GetProperty accepts only a direct property access, so a method call on the property
        // throws.
        Assert.Equal("Name", ReflectionHelper.GetProperty<Sample, string>(s => s.Name).Name);
        Assert.Throws<ArgumentException>(() => ReflectionHelper.GetProperty<Sample, string>(s => s.Name.Trim()));
        // Lookup is by data-member name ("n") and falls back to the property name when there is no
        // DataMember.
        Assert.Equal("Name", ReflectionHelper.GetPropertyFromDataMemberName(typeof(Sample), "n").Name);
        Assert.Equal("Values", ReflectionHelper.GetPropertyFromDataMemberName(typeof(Sample), "Values").Name);

        // A value type's default comes back as boxed 0, and a reference type's default as null.
        Assert.Equal(0, ReflectionHelper.GetDefaultValue(typeof(int)));
        Assert.Null(ReflectionHelper.GetDefaultValue(typeof(string)));

        // Instantiate picks the constructor matching the arguments. No constructor takes an int,
        // so that call throws.
        Assert.Equal("x", ((Sample)typeof(Sample).Instantiate("x")).Name);
        Assert.Throws<InvalidOperationException>(() => typeof(Sample).Instantiate(1));

        var original = new Sample("a") { Values = new[] { 1, 2 } };
        // DeepClone copies the array rather than sharing it, and the Recounted clone keeps both
        // count fields, 1 and 2.
        var clone = ReflectionHelper.DeepClone(original);
        Assert.NotSame(original.Values, clone.Values);
        Assert.Equal(original.Values, clone.Values);
        Assert.Equal("a", clone.Name);
        var recounted = ReflectionHelper.DeepClone(new Recounted(1, 2));
        Assert.Equal((1, 2), (recounted.BaseCount, recounted.OwnCount));
    }
}

public class SequenceTests
{
    private sealed record Weighted(double Value, double Weight) : IWeightedValue<double>;

    [Fact]
    public void CollectionExtensionsWork()
    {
        // The weighted average is (2*1 + 4*3) / (1 + 3) = 14 / 4 = 3.5. An empty sequence throws.
        Assert.Equal(3.5, new[] { new Weighted(2, 1), new Weighted(4, 3) }.WeightedAverage());
        Assert.Throws<InvalidOperationException>(() => Array.Empty<Weighted>().WeightedAverage());
        // Split(3) on seven items gives chunks of 3, 3 and 1.
        Assert.Equal(new[] { 3, 3, 1 }, Enumerable.Range(0, 7).Split(3).Select(c => c.Count));
        Assert.Equal(new[] { 3, 2, 1 }, new[] { 2, 3, 1 }.OrderBy(i => i, SortOrder.Descending));
        // IsOrdered allows equal neighbours.
        Assert.True(new[] { 1, 2, 2 }.IsOrdered());
        Assert.False(new[] { 2, 1 }.IsOrdered());
        Assert.Equal(1, new[] { 5, 6 }.IndexOf(i => i == 6));
    }

    [Fact]
    public void PaginationCountsTheWholeSource()
    {
        // Paginate(20, 10) skips 20 items and takes up to 10, so 5 remain while TotalCount still
        // reports all 25. The queryable form skips 10 and takes 5.
        var page = Enumerable.Range(0, 25).Paginate(20, 10);
        Assert.Equal(5, page.Count);
        Assert.Equal(25, page.TotalCount);
        var queried = Enumerable.Range(0, 25).AsQueryable().Paginate(10, 5);
        Assert.Equal(new[] { 10, 11, 12, 13, 14 }, queried);
        // Paginate(0, 0) is out of range.
        Assert.Throws<ArgumentOutOfRangeException>(() => Enumerable.Range(0, 5).AsQueryable().Paginate(0, 0));
    }
}

public class LocalizableStringTests
{
    [Fact]
    public void ResolvesInTwoCultures()
    {
        var french = new CultureInfo("fr-FR");
        var english = new CultureInfo("en-US");
        // Translations keyed by the neutral "fr" culture serve fr-FR, and a culture with no entry
        // falls back to the default text. The invariant culture is refused as a key.
        var translations = new LocalizableStringTranslations("hello", new Dictionary<CultureInfo, string> { [new CultureInfo("fr")] = "bonjour" });
        var translated = LocalizableString.FromTranslations(translations);
        Assert.Equal("bonjour", translated.GetValue(french));
        Assert.Equal("hello", translated.GetValue(english));
        Assert.Throws<ArgumentException>(() => new LocalizableStringTranslations("x", new Dictionary<CultureInfo, string> { [CultureInfo.InvariantCulture] = "y" }));

        Assert.Equal("plain", LocalizableString.FromString("plain").GetValue(french));
        // Localizable arguments resolve in the requested culture, but numbers use the given
        // invariant culture, so 1.5 keeps its dot in French.
        var formatted = LocalizableString.FromFormat(CultureInfo.InvariantCulture, "{0} {1}", translated, 1.5);
        Assert.Equal("bonjour 1.5", formatted.GetValue(french));
        Assert.Equal("hello 1.5", formatted.GetValue(english));

        var resource = LocalizableString.FromResource(typeof(CommonResources), "NoElements");
        Assert.Equal("The sequence contains no elements", resource.GetValue(french));
        // A type without these resources throws when the value is read, not when the string is
        // created.
        Assert.Throws<InvalidOperationException>(() => LocalizableString.FromResource(typeof(string), "x").GetValue(french));

        // A missing entry behaves as a null string: it equals FromString(null), differs from
        // "plain" and has hash code 0.
        var missing = LocalizableString.FromResource(typeof(CommonResources), "NoSuchEntry");
        Assert.False(missing == LocalizableString.FromString("plain"));
        Assert.True(missing == LocalizableString.FromString(null));
        Assert.Equal(0, missing.GetHashCode());
    }
}

public class TypeSwitchTests
{
    [Fact]
    public void DispatchesOnTheRuntimeType()
    {
        var seen = "";
        // Only the first matching Case runs, and Default runs when none matches.
        TypeSwitch.On<object>("text").Case<int>(_ => seen = "int").Case<string>(s => seen = s).Default(_ => seen = "default");
        Assert.Equal("text", seen);
        TypeSwitch.On<object>(2.0).Case<int>(_ => seen = "int").Default(_ => seen = "default");
        Assert.Equal("default", seen);
    }

    [Fact]
    public void GivesTheProductVersionWithoutCommit()
    {
        Assert.Equal("1.0.0", typeof(TypeSwitch).Assembly.GetProductVersionWithoutCommitId());
    }
}
