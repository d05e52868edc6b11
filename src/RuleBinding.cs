/*
 * Binds a rule to one property of T, chosen by a selector lambda. Ensure returns options carrying
 * this binding, and an extension method sets Rule. That setter ties the rule to the validator's
 * Target and registers it for the property. Validate then asks the validator to run the rules for
 * this property name. EncompassingValidator has to be assigned before Rule is set.
 */
namespace Samurai.Validation
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;
    using Rules;

    public class RuleBinding<T, TProperty> : IRuleBinding<T, TProperty>, IFluent
    {
        private readonly PropertyInfo property;
        private IRule rule;

        public RuleBinding(Expression<Func<T, TProperty>> expression)
        {
            // The member's name is looked up as a public property of T.
            property = typeof(T).GetProperty(expression.GetProperty().Name);
        }

        public IRuleOptions<T, TProperty> Ensure()
        {
            Options = new RuleOptions<T, TProperty> { Binding = this };
            return Options;
        }

        public ValidationResult Validate()
        {
            return EncompassingValidator.Validate(property.Name);
        }

        public void WithMessage(string message)
        {
            // Rule must already be set, since the message is stored on that rule object.
            rule.InvalidMessage = message;
        }

        public IRule Rule
        {
            get
            {
                return rule;
            }

            set
            {
                rule = value;
                // This reads EncompassingValidator.Target and then calls Apply on it, so the
                // validator must be assigned before any rule is.
                rule.PropertyUnderValidation = new ValidatedProperty(property, EncompassingValidator.Target);
                EncompassingValidator.Apply(rule).To(property);
            }
        }

        public Validator<T> EncompassingValidator { get; set; }

        public IRuleOptions<T, TProperty> Options { get; set; }

        Type IFluent.GetType()
        {
            return GetType();
        }
    }
}
