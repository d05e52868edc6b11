/*
 * Tests fluent rules on a class that has no rule attributes. It covers a range rule with its own
 * message, chained date rules through a builder scoped to one property, and whether IsLaterThan
 * and IsEarlierThan exclude the date they compare with.
 */
using System;
using Xunit;

namespace Samurai.Validation.Tests
{
    public class Plain
    {
        public long Points { get; set; }

        public DateTime Born { get; set; }
    }

    public class FluentTests
    {
        [Fact]
        public void Fluent_rules_validate_a_class_without_rule_attributes()
        {
            var plain = new Plain { Points = 5, Born = new DateTime(1990, 1, 1) };
            var validator = Validator<Plain>.Create(plain);

            validator.Ensure(x => x.Points).IsBetween(1, 3).WithMessage("Points 1 to 3");
            // For scopes later calls to Born, and Validate on that scope reports only Born, as
            // asserted below.
            var born = validator.For(x => x.Born);
            // The 1990 date passes the 1960 lower limit but falls after the 1970 to 1980 window,
            // so only the window's message appears.
            born.Ensure().IsLaterThan(new DateTime(1960, 1, 1)).Ensure().FallsBetween(new DateTime(1970, 1, 1), new DateTime(1980, 1, 1));

            var result = validator.Validate();
            Assert.Equal(new[] { "Points 1 to 3" }, result.InvalidProperties["Points"]);
            Assert.Equal(new[] { "DateTime is after maximum required" }, result.InvalidProperties["Born"]);
            Assert.Equal(new[] { "Born" }, born.Validate().InvalidProperties.Keys);

            plain.Points = 2;
            plain.Born = new DateTime(1975, 1, 1);
            Assert.True(validator.Validate().IsValid);
        }

        [Fact]
        public void Earlier_and_later_than_exclude_the_date_compared_with()
        {
            var day = new DateTime(1990, 1, 1);

            // The same day fails both comparisons while one day past the limit passes, so both
            // limits are exclusive.
            Assert.Equal(new[] { "DateTime is before minimum required" }, Born(day, o => o.IsLaterThan(day)));
            Assert.Empty(Born(day.AddDays(1), o => o.IsLaterThan(day)));
            Assert.Equal(new[] { "DateTime is after maximum required" }, Born(day, o => o.IsEarlierThan(day)));
            Assert.Empty(Born(day.AddDays(-1), o => o.IsEarlierThan(day)));
        }

        /// <summary>
        /// Builds a validator for a Plain born on the given date and lets the caller add one rule
        /// to Born. It returns that property's messages, or an empty array when valid.
        /// </summary>
        private static string[] Born(DateTime born, Action<IRuleOptions<Plain, DateTime>> rule)
        {
            var validator = Validator<Plain>.Create(new Plain { Born = born });
            rule(validator.Ensure(x => x.Born));

            var result = validator.Validate();

            return result.IsValid ? new string[0] : result.InvalidProperties["Born"];
        }
    }
}
