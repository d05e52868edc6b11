/*
 * Tests the not-empty and duplicate rules for enumerables, both chained through Ensure and
 * declared as attributes. The cases cover null, empty and non-enumerable properties. The test
 * expects result keys in the order the properties are declared.
 */
using System.Collections;
using System.Collections.Generic;
using Samurai.Validation.Rules.Enumerable;
using Xunit;

namespace Samurai.Validation.Tests
{
    public class Basket
    {
        public IEnumerable Items { get; set; }

        public List<string> Names { get; set; }
    }

    public class Order
    {
        [EnumerableNotEmptyRule]
        public IEnumerable Lines { get; set; }

        [EnumerableDuplicateRule]
        public IEnumerable Codes { get; set; }

        /// <summary>
        /// On an int property each enumerable rule fails on its own with a type message, so Count
        /// collects two identical messages.
        /// </summary>
        [EnumerableNotEmptyRule]
        [EnumerableDuplicateRule]
        public int Count { get; set; }
    }

    public class EnumerableRuleTests
    {
        [Fact]
        public void Enumerable_rules_through_ensure()
        {
            var basket = new Basket { Items = new ArrayList { 1 }, Names = new List<string> { "a", "b", "a" } };
            var validator = Validator<Basket>.Create(basket);

            validator.Ensure(x => x.Items).IsNotEmpty();
            // The explicit type argument treats the List<string> property as IEnumerable, so the
            // enumerable rule method applies. The repeated "a" fails it.
            validator.Ensure<IEnumerable>(x => x.Names).DoesNotContainDuplicates();

            var result = validator.Validate();
            Assert.Equal(new[] { "Names" }, result.InvalidProperties.Keys);
            Assert.Equal(new[] { "At least one duplicate found" }, result.InvalidProperties["Names"]);

            basket.Names = new List<string> { "a", "b" };
            Assert.True(validator.Validate().IsValid);
        }

        [Fact]
        public void Enumerable_rule_attributes_judge_null_empty_and_other_types()
        {
            // Lines is null and fails, while the two distinct Codes pass the duplicate rule.
            var result = Validator<Order>.Create(new Order { Codes = new ArrayList { "a", "b" } }).Validate();

            Assert.Equal(new[] { "Lines", "Count" }, result.InvalidProperties.Keys);
            Assert.Equal(new[] { "Enumerable is null" }, result.InvalidProperties["Lines"]);
            Assert.Equal(new[] { "Target does not implement IEnumerable", "Target does not implement IEnumerable" }, result.InvalidProperties["Count"]);

            result = Validator<Order>.Create(new Order { Lines = new ArrayList() }).Validate();

            // An empty list fails the not-empty rule. The null Codes here is not reported by the
            // duplicate rule.
            Assert.Equal(new[] { "Enumerable is emtpy" }, result.InvalidProperties["Lines"]);
            Assert.False(result.InvalidProperties.ContainsKey("Codes"));
        }
    }
}
