/*
 * Tests rules one at a time by attaching each to the Value property of a generic box and reading
 * that property's messages. Groups cover presence, numeric and date ranges with text bounds, text
 * conversion, text matching and directory existence. A custom InvalidMessage replaces the default
 * text. Bounds that fail to parse and unset search text throw, while an unknown enum type becomes
 * a failure message.
 */
using System;
using Samurai.Validation.Rules;
using Xunit;

namespace Samurai.Validation.Tests
{
    public class Box<TValue>
    {
        public TValue Value { get; set; }
    }

    internal static class Check
    {
        /// <summary>
        /// Applies the rule to a box holding the value and gives the messages of its failure, none
        /// when it passes.
        /// </summary>
        public static string[] Messages<TValue>(IRule rule, TValue value)
        {
            // Box<TValue> makes the property type follow the value, so one helper serves strings,
            // numbers, dates and objects.
            var validator = Validator<Box<TValue>>.Create(new Box<TValue> { Value = value });
            // Attaches the rule by property name. The box carries no rule attributes, so this is
            // the only rule that Validate("Value") checks.
            validator.Apply(rule).To("Value");

            var result = validator.Validate("Value");

            // An empty array for a pass lets tests use Assert.Empty.
            return result.IsValid ? new string[0] : result.InvalidProperties["Value"];
        }
    }

    public class PresenceRuleTests
    {
        [Fact]
        public void Required_rule_fails_null_and_empty_text()
        {
            Assert.Empty(Check.Messages(new RequiredRule(), "x"));
            // Casting null gives the generic call a type to infer, and both object and string
            // nulls fail with the default message.
            Assert.Equal(new[] { "Value is required" }, Check.Messages(new RequiredRule(), (object)null));
            // RequiredRule treats empty text as missing, not only null.
            Assert.Equal(new[] { "Value is required" }, Check.Messages(new RequiredRule(), ""));
            Assert.Equal(new[] { "Need it" }, Check.Messages(new RequiredRule { InvalidMessage = "Need it" }, (string)null));
        }

        [Fact]
        public void String_required_rule_fails_empty_text()
        {
            Assert.Empty(Check.Messages(new StringRequiredRule(), "x"));
            // StringRequiredRule has its own default text, different from RequiredRule's.
            Assert.Equal(new[] { "Value is missing" }, Check.Messages(new StringRequiredRule(), ""));
            Assert.Equal(new[] { "Need it" }, Check.Messages(new StringRequiredRule { InvalidMessage = "Need it" }, ""));
        }
    }

    public class RangeRuleTests
    {
        [Fact]
        public void String_length_rule_checks_null_and_both_bounds()
        {
            // Bounds are text that the rule parses, and "ab" (length 2) sits inside 2 to 5.
            Assert.Empty(Check.Messages(new StringLengthRule { MinimumAllowed = "2", MaximumAllowed = "5" }, "ab"));
            // A null string fails even with no bounds set.
            Assert.Equal(new[] { "Value cannot be null" }, Check.Messages(new StringLengthRule(), (string)null));
            // The empty string has length 0, below the minimum of 2.
            Assert.Equal(new[] { "Value does not meet minimum length of: 2" }, Check.Messages(new StringLengthRule { MinimumAllowed = "2" }, ""));
            Assert.Equal(new[] { "Value exceeds maximum length of: 5" }, Check.Messages(new StringLengthRule { MaximumAllowed = "5" }, "abcdef"));
            Assert.Equal(new[] { "Too long" }, Check.Messages(new StringLengthRule { MaximumAllowed = "5", InvalidMessage = "Too long" }, "abcdef"));
        }

        [Fact]
        public void Integer_range_rule_keeps_inclusive_bounds()
        {
            // 18 equals the minimum and passes while 17 and 100 fail, so both bounds are
            // inclusive.
            Assert.Empty(Check.Messages(new IntegerRangeRule { MinimumAllowed = "18", MaximumAllowed = "99" }, 18));
            Assert.Equal(new[] { "Integer is less than minimum required" }, Check.Messages(new IntegerRangeRule { MinimumAllowed = "18" }, 17));
            Assert.Equal(new[] { "Integer is more than maximum required" }, Check.Messages(new IntegerRangeRule { MaximumAllowed = "99" }, 100));
        }

        [Fact]
        public void Int64_range_rule_keeps_inclusive_bounds()
        {
            Assert.Empty(Check.Messages(new Int64RangeRule { MinimumAllowed = "5", MaximumAllowed = "5" }, 5L));
            // 4 is one below the minimum of 5 and fails, while 5 with both bounds at 5 passes.
            Assert.Equal(new[] { "Value is less than minimum required" }, Check.Messages(new Int64RangeRule { MinimumAllowed = "5" }, 4L));
            // The maximum of 5000000000 lies beyond the Int32 range, and the Int64 rule still
            // compares against it.
            Assert.Equal(new[] { "Value is more than maximum required" }, Check.Messages(new Int64RangeRule { MaximumAllowed = "5000000000" }, 5000000001L));
        }

        [Fact]
        public void Date_time_range_rule_checks_both_bounds()
        {
            // Date bounds are parsed from text such as 2000-01-01, and the first day of the range
            // passes, so the minimum is inclusive.
            Assert.Empty(Check.Messages(new DateTimeRangeRule { MinimumAllowed = "2000-01-01", MaximumAllowed = "2000-12-31" }, new DateTime(2000, 1, 1)));
            Assert.Equal(new[] { "DateTime is before minimum required" }, Check.Messages(new DateTimeRangeRule { MinimumAllowed = "2000-01-01" }, new DateTime(1999, 12, 31)));
            Assert.Equal(new[] { "DateTime is after maximum required" }, Check.Messages(new DateTimeRangeRule { MaximumAllowed = "2000-12-31" }, new DateTime(2001, 1, 1)));
        }

        [Fact]
        public void A_bound_that_does_not_parse_throws_naming_its_type()
        {
            // A bound that fails to parse throws exactly Exception, with a message naming the
            // target type. StringLengthRule parses its bounds as Int32.
            Assert.Equal("Value could not be converted to valid System.Int32: x", Assert.Throws<Exception>(() => Check.Messages(new StringLengthRule { MinimumAllowed = "x" }, "ab")).Message);
            Assert.Equal("Value could not be converted to valid System.Int32: x", Assert.Throws<Exception>(() => Check.Messages(new IntegerRangeRule { MaximumAllowed = "x" }, 1)).Message);
            Assert.Equal("Value could not be converted to valid System.Int64: x", Assert.Throws<Exception>(() => Check.Messages(new Int64RangeRule { MinimumAllowed = "x" }, 1L)).Message);
            Assert.Equal("Value could not be converted to valid System.DateTime: x", Assert.Throws<Exception>(() => Check.Messages(new DateTimeRangeRule { MaximumAllowed = "x" }, DateTime.Now)).Message);
        }
    }

    public class ConversionRuleTests
    {
        [Fact]
        public void Integer_conversion_rule_needs_an_integer()
        {
            Assert.Empty(Check.Messages(new IntegerConversionRule(), "12"));
            // Empty text gets its own message, separate from the one for text that is not a whole
            // number, such as 1.5.
            Assert.Equal(new[] { "No value provided" }, Check.Messages(new IntegerConversionRule(), ""));
            Assert.Equal(new[] { "Could not convert to integer" }, Check.Messages(new IntegerConversionRule(), "1.5"));
            Assert.Equal(new[] { "Whole numbers" }, Check.Messages(new IntegerConversionRule { InvalidMessage = "Whole numbers" }, "1.5"));
        }

        [Fact]
        public void Date_time_conversion_rule_needs_a_date()
        {
            Assert.Empty(Check.Messages(new DateTimeConversionRule(), "2000-01-31"));
            Assert.Equal(new[] { "No value provided" }, Check.Messages(new DateTimeConversionRule(), ""));
            // January has no 32nd day, so this text fails conversion.
            Assert.Equal(new[] { "Could not convert to DateTime" }, Check.Messages(new DateTimeConversionRule(), "2000-01-32"));
        }

        [Fact]
        public void Enum_conversion_rule_needs_a_member_of_its_enum_type()
        {
            // Lower-case monday passes, so the match against DayOfWeek member names ignores case.
            Assert.Empty(Check.Messages(new EnumConversionRule { EnumType = "System.DayOfWeek" }, "monday"));
            Assert.Equal(new[] { "No value provided" }, Check.Messages(new EnumConversionRule { EnumType = "System.DayOfWeek" }, ""));
            Assert.Equal(new[] { "Could not convert to member of enumeration: Someday" }, Check.Messages(new EnumConversionRule { EnumType = "System.DayOfWeek" }, "Someday"));
            // An EnumType that names no type gives a failure message, not an exception.
            Assert.Equal(new[] { "Invalid EnumType provided: NoSuchEnum" }, Check.Messages(new EnumConversionRule { EnumType = "NoSuchEnum" }, "red"));
        }
    }

    public class TextRuleTests
    {
        [Fact]
        public void Regex_match_rule_fails_text_that_does_not_match()
        {
            Assert.Empty(Check.Messages(new RegexMatchRule { RegularExpression = "^[0-9]+$" }, "123"));
            Assert.Equal(new[] { "Could not match expression" }, Check.Messages(new RegexMatchRule { RegularExpression = "^[0-9]+$" }, "12a"));
            // Empty text fails the pattern, reported here with the custom message.
            Assert.Equal(new[] { "Digits only" }, Check.Messages(new RegexMatchRule { RegularExpression = "^[0-9]+$", InvalidMessage = "Digits only" }, ""));
        }

        [Fact]
        public void Starts_and_ends_with_rules_fail_empty_and_other_text()
        {
            Assert.Empty(Check.Messages(new StartsWithRule { SearchText = "Ab" }, "Abc"));
            // Empty text gets the short message, while non-empty text that misses gets a message
            // quoting the value.
            Assert.Equal(new[] { "Does not start with: Ab" }, Check.Messages(new StartsWithRule { SearchText = "Ab" }, ""));
            Assert.Equal(new[] { "Value: cAb does not start with: Ab" }, Check.Messages(new StartsWithRule { SearchText = "Ab" }, "cAb"));
            Assert.Empty(Check.Messages(new EndsWithRule { SearchText = "Ab" }, "cAb"));
            // Null fails EndsWith with the same short form that empty text gets from StartsWith.
            Assert.Equal(new[] { "Does not end with: Ab" }, Check.Messages(new EndsWithRule { SearchText = "Ab" }, (string)null));
            Assert.Equal(new[] { "Value: Abc does not end with: Ab" }, Check.Messages(new EndsWithRule { SearchText = "Ab" }, "Abc"));
        }

        [Fact]
        public void Include_rules_look_for_their_search_text()
        {
            Assert.Empty(Check.Messages(new MustIncludeTextRule { SearchText = "b" }, "abc"));
            Assert.Equal(new[] { "Could not match text: b" }, Check.Messages(new MustIncludeTextRule { SearchText = "b" }, ""));
            Assert.Equal(new[] { "Could not match text: b in string: ac" }, Check.Messages(new MustIncludeTextRule { SearchText = "b" }, "ac"));
            // CannotIncludeTextRule passes null text.
            Assert.Empty(Check.Messages(new CannotIncludeTextRule { SearchText = "b" }, (string)null));
            Assert.Equal(new[] { "String cannot contain text: b" }, Check.Messages(new CannotIncludeTextRule { SearchText = "b" }, "abc"));
            Assert.Equal(new[] { "No b" }, Check.Messages(new CannotIncludeTextRule { SearchText = "b", InvalidMessage = "No b" }, "abc"));
        }

        /// <summary>
        /// Each rule is created through its parameterless constructor, leaving its search text or
        /// pattern unset. Running it throws MissingMemberException, and the message names the rule
        /// type and member.
        /// </summary>
        [Theory]
        [InlineData(typeof(StartsWithRule), "StartsWithRule.SearchText")]
        [InlineData(typeof(EndsWithRule), "EndsWithRule.SearchText")]
        [InlineData(typeof(MustIncludeTextRule), "MustIncludeTextRule.SearchText")]
        [InlineData(typeof(CannotIncludeTextRule), "CannotIncludeTextRule.SearchText")]
        [InlineData(typeof(RegexMatchRule), "RegexMatchRule.RegularExpression")]
        public void A_rule_with_nothing_to_look_for_throws_naming_itself(Type ruleType, string member)
        {
            var exception = Assert.Throws<MissingMemberException>(() => Check.Messages((IRule)Activator.CreateInstance(ruleType), "abc"));

            Assert.Contains(member, exception.Message);
        }
    }

    public class DirectoryRuleTests
    {
        [Fact]
        public void Directory_path_exists_rule_needs_an_existing_directory()
        {
            // AppContext.BaseDirectory is the running program's base directory, which exists, so
            // the rule passes.
            Assert.Empty(Check.Messages(new DirectoryPathExistsRule(), AppContext.BaseDirectory));
            Assert.Equal(new[] { "No value provided" }, Check.Messages(new DirectoryPathExistsRule(), ""));
            Assert.Equal(new[] { "Directory not found" }, Check.Messages(new DirectoryPathExistsRule(), "/no/such/directory"));
            Assert.Equal(new[] { "Pick a folder" }, Check.Messages(new DirectoryPathExistsRule { InvalidMessage = "Pick a folder" }, ""));
            // The custom message replaces both the empty-value and not-found messages.
            Assert.Equal(new[] { "Pick a folder" }, Check.Messages(new DirectoryPathExistsRule { InvalidMessage = "Pick a folder" }, "/no/such/directory"));
        }
    }
}
