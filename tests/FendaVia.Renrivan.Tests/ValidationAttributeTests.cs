/*
 * Runs the library's data annotation attributes through Validator.TryValidateObject, first on a
 * model valid on every rule, then on one that breaks each annotated property, and checks the
 * collected messages. Further facts check that AttributesCache returns shared attribute instances
 * and fills in resource names for an attribute named after a resource entry, and that the nullable
 * configuration validators and converter accept null and enforce their ranges.
 */
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using FendaVia.Renrivan;
using FendaVia.Renrivan.DataAnnotations;
using Xunit;

namespace FendaVia.Renrivan.Tests;

public class ValidationAttributeTests
{
    private sealed class Annotated
    {
        /// <summary>
        /// The defaults are chosen so the unchanged object passes every rule.
        /// </summary>
        [IPAddress] public string Address { get; set; } = "10.0.0.1";
        [NotDuplicated] public int[] Codes { get; set; } = { 1, 2 };
        [NotEmpty] public string[] Names { get; set; } = { "a" };
        [NotEqualToValue(0)] public int Count { get; set; } = 1;
        public int From { get; set; } = 1;
        /// <summary>
        /// From is named by string, so naming a missing property yields the error checked with
        /// MissingDependency.
        /// </summary>
        [GreaterOrEqualThan(nameof(From))] public int To { get; set; } = 2;
        [NotEqualTo(nameof(From))] public int Other { get; set; } = 3;
        [PositiveTimeSpan] public TimeSpan Delay { get; set; } = TimeSpan.Zero;
        [PositiveTimeSpan(AllowZero = false)] public TimeSpan Period { get; set; } = TimeSpan.FromSeconds(1);
    }

    private sealed class MissingDependency
    {
        [GreaterOrEqualThan("Nowhere")] public int Value { get; set; }
    }

    /// <summary>
    /// validateAllProperties is true so attributes other than Required are evaluated too; only the
    /// messages are returned.
    /// </summary>
    private static string[] Errors(object instance)
    {
        var results = new List<ValidationResult>();
        Validator.TryValidateObject(instance, new ValidationContext(instance), results, true);
        return results.Select(r => r.ErrorMessage).ToArray();
    }

    [Fact]
    public void GoodValuesPassAndBadOnesFailWithTheirMessages()
    {
        Assert.Empty(Errors(new Annotated()));

        var bad = new Annotated
        {
            Address = "999.1",
            Codes = new[] { 1, 2, 1, 2, 3 },
            Names = Array.Empty<string>(),
            Count = 0,
            To = 0,
            Other = 1,
            Delay = TimeSpan.FromSeconds(-1),
            Period = TimeSpan.Zero,
        };
        var errors = Errors(bad);
        // Eight annotated properties each fail once; From carries no attribute.
        Assert.Equal(8, errors.Length);
        Assert.Contains(errors, e => e.StartsWith("Invalid IP address"));
        // Codes 1, 2, 1, 2, 3 repeat two values, and both are listed.
        Assert.Contains(errors, e => e.StartsWith("There is 2 duplicated values") && e.Contains("- 1") && e.Contains("- 2"));
        Assert.Contains("Not empty value attribute invalid.", errors);
        Assert.Contains("Not equal than value attribute invalid.", errors);
        Assert.Contains("Greater or equal than value attribute invalid.", errors);
        Assert.Contains("Night flow time slot from 'Other' must be different to night flow time slot to 'From'.", errors);
        // Delay at -1 s fails the default rule; Period at zero fails because AllowZero is false.
        Assert.Contains("The field Delay is invalid.", errors);
        Assert.Contains("The field Period is invalid.", errors);

        var missing = Errors(new MissingDependency());
        // A missing dependency is reported as a validation error rather than thrown.
        Assert.StartsWith("Dependency property 'Nowhere' not found.", Assert.Single(missing));
    }

    /// <summary>Named after an entry of the library's DataAnnotationsResources.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    private sealed class DependencyPropertyNotFound : ValidationAttribute
    {
        /// <summary>
        /// Always fails, so only its name and metadata matter here.
        /// </summary>
        public override bool IsValid(object value) => false;
    }

    [System.ComponentModel.DisplayName("cached")]
    private class Cached
    {
        [DependencyPropertyNotFound, Range(1, 2)]
        public int Value { get; set; }
    }

    private sealed class DerivedCached : Cached
    {
    }

    [Fact]
    public void AttributesCacheTranslatesMessagesFromResources()
    {
        var property = typeof(Cached).GetProperty(nameof(Cached.Value));
        // true includes inherited attributes; the repeated call returns the same instance, showing
        // the result is cached.
        var first = AttributesCache.GetAll<ValidationAttribute>(property, true);
        Assert.Same(first[0], AttributesCache.GetAll<ValidationAttribute>(property, true)[0]);
        Assert.True(AttributesCache.IsDefined(property, typeof(RangeAttribute), true));
        Assert.Null(AttributesCache.Get<RequiredAttribute>(property, true));

        var named = AttributesCache.Get<DependencyPropertyNotFound>(property, true);
        // The attribute's name matches a resource entry, so its message resource name and type are
        // filled in, while RangeAttribute gets none.
        Assert.Equal("DependencyPropertyNotFound", named.ErrorMessageResourceName);
        Assert.Equal(typeof(DataAnnotationsResources), named.ErrorMessageResourceType);
        Assert.Null(AttributesCache.Get<RangeAttribute>(property, true).ErrorMessageResourceName);

        // DisplayName sits on the base class, so it is found only when inherited attributes are
        // included.
        Assert.True(AttributesCache.IsDefined(typeof(DerivedCached), typeof(System.ComponentModel.DisplayNameAttribute), true));
        Assert.False(AttributesCache.IsDefined(typeof(DerivedCached), typeof(System.ComponentModel.DisplayNameAttribute), false));
    }

    [Fact]
    public void ConfigurationValidatorsAcceptNullAndCheckRanges()
    {
        var integers = new NullableIntegerValidatorAttribute { MinValue = 1, MaxValue = 10 }.ValidatorInstance;
        Assert.True(integers.CanValidate(typeof(int?)));
        // Null passes both validators; only non-null values are range-checked.
        integers.Validate(null);
        integers.Validate(5);
        Assert.Throws<ArgumentException>(() => integers.Validate(11));

        var spans = new NullableTimeSpanValidatorAttribute { MinValueString = "00:00:01", MaxValueString = "00:01:00" }.ValidatorInstance;
        Assert.True(spans.CanValidate(typeof(TimeSpan?)));
        spans.Validate(null);
        spans.Validate(TimeSpan.FromSeconds(30));
        Assert.Throws<ArgumentException>(() => spans.Validate(TimeSpan.FromMinutes(2)));

        var converter = new NullableTimeSpanConverter();
        Assert.Equal(TimeSpan.FromMinutes(90), converter.ConvertFromInvariantString("01:30:00"));
        // An empty string converts to null, and a value formats as hh:mm:ss.
        Assert.Null(converter.ConvertFromInvariantString(""));
        Assert.Equal("00:00:05", converter.ConvertToInvariantString((TimeSpan?)TimeSpan.FromSeconds(5)));
    }
}
