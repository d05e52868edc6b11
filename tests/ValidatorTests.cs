/*
 * Tests the attribute-driven validator: inherited rule attributes, validation and rule lookup by
 * property name or PropertyInfo, rules added with Apply, and clearing rules with FlushRules. It
 * also tests a DomainValidator that runs caller-supplied logic and exposes a Result.
 */
using System;
using Samurai.Validation.Rules;
using Samurai.Validation.Validators;
using Xunit;

namespace Samurai.Validation.Tests
{
    public class Person
    {
        [StringLengthRule(MinimumAllowed = "2", MaximumAllowed = "5")]
        public string Name { get; set; }

        [IntegerRangeRule(MinimumAllowed = "18", MaximumAllowed = "99", InvalidMessage = "Age out of range")]
        public int Age { get; set; }

        public string Nickname { get; set; }
    }

    /// <summary>
    /// Employee adds a required Company to the Name and Age rules it inherits, and all three are
    /// checked.
    /// </summary>
    public class Employee : Person
    {
        [RequiredRule]
        public string Company { get; set; }
    }

    public class ValidatorTests
    {
        [Fact]
        public void Attribute_rules_of_a_subclass_and_its_base_are_validated()
        {
            var employee = new Employee { Name = "A", Age = 12 };
            var validator = Validator<Employee>.Create(employee);

            var result = validator.Validate();

            Assert.False(result.IsValid);
            Assert.Equal(new[] { "Value does not meet minimum length of: 2" }, result.InvalidProperties["Name"]);
            Assert.Equal(new[] { "Age out of range" }, result.InvalidProperties["Age"]);
            Assert.Equal(new[] { "Value is required" }, result.InvalidProperties["Company"]);

            employee.Name = "Ann";
            employee.Age = 30;
            // With Name and Age now valid, Company's message is the first one left.
            Assert.Equal("Value is required", validator.Validate().GetFirstMessage());

            employee.Company = "Acme";
            result = validator.Validate();
            Assert.True(result.IsValid);
            // GetFirstMessage gives an empty string when nothing failed.
            Assert.Equal(string.Empty, result.GetFirstMessage());
        }

        [Fact]
        public void Validate_by_name_checks_that_property_alone()
        {
            // Built with the constructor instead of Create.
            var validator = new Validator<Person>(new Person { Name = "A", Age = 12 });

            var result = validator.Validate("Name");

            Assert.False(result.IsValid);
            Assert.Equal(new[] { "Name" }, result.InvalidProperties.Keys);
            // Nickname exists but carries no rule, and naming it throws ArgumentException instead
            // of returning a valid result.
            Assert.Throws<ArgumentException>(() => validator.Validate("Nickname"));
        }

        [Fact]
        public void Rules_are_looked_up_by_name_or_property()
        {
            var validator = new Validator<Person>(new Person());

            Assert.IsType<StringLengthRule>(Assert.Single(validator.GetRulesForProperty("Name")));
            // Rules can be looked up by PropertyInfo as well as by name.
            Assert.IsType<IntegerRangeRule>(Assert.Single(validator.GetRulesForProperty(typeof(Person).GetProperty("Age"))));
            Assert.Throws<ArgumentException>(() => validator.GetRulesForProperty("Nickname"));
        }

        [Fact]
        public void Applied_rules_are_validated_after_the_attribute_rules()
        {
            var validator = new Validator<Person>(new Person { Name = "A", Age = 30, Nickname = "Al" });

            validator.Apply(new StartsWithRule { SearchText = "Z" }).To("Name");
            // To also accepts a PropertyInfo, so Nickname takes a rule although it has no
            // attribute.
            validator.Apply(new MustIncludeTextRule { SearchText = "x" }).To(typeof(Person).GetProperty("Nickname"));
            var result = validator.Validate();

            // The attribute rule's message comes before the applied rule's.
            Assert.Equal(new[] { "Value does not meet minimum length of: 2", "Value: A does not start with: Z" }, result.InvalidProperties["Name"]);
            Assert.Equal(new[] { "Could not match text: x in string: Al" }, result.InvalidProperties["Nickname"]);
            // Applying a rule to a name the type lacks throws.
            Assert.Throws<ArgumentException>(() => validator.Apply(new RequiredRule()).To("Missing"));
        }

        [Fact]
        public void Flushed_rules_leave_nothing_to_fail()
        {
            var validator = new Validator<Person>(new Person { Name = "A", Age = 12 });

            // FlushRules drops attribute rules as well. Afterwards GetRulesForProperty returns an
            // empty collection for Name rather than throwing.
            validator.FlushRules();

            Assert.True(validator.Validate().IsValid);
            Assert.Empty(validator.GetRulesForProperty("Name"));
        }

        [Fact]
        public void Domain_validator_runs_its_logic_on_a_fresh_result()
        {
            var validator = new DomainValidator<Person>();
            // The logic reaches the result through the captured validator and records failures
            // itself.
            validator.SetValidationLogic(p =>
            {
                if (p.Age < 18)
                {
                    validator.Result.IsValid = false;
                    validator.Result.InvalidProperties.Add("Age", new[] { "Too young" });
                }
            });

            validator.Validate(new Person { Age = 12 });
            Assert.Equal("Too young", validator.Result.GetFirstMessage());

            // Each Validate call starts from a new result, so the earlier Age failure is gone.
            validator.Validate(new Person { Age = 30 });
            Assert.True(validator.Result.IsValid);
            Assert.Empty(validator.Result.InvalidProperties);
        }
    }
}
