/*
 * Validator over one Target. Rules are looked up per property by info or name, attached through
 * Apply, validated for one property or all, and cleared by FlushRules.
 */
namespace Samurai.Validation
{
    using System.Collections.Generic;
    using System.Reflection;
    using Rules;

    public interface IValidator<T>
    {
        T Target { get; set; }

        IList<IRule> GetRulesForProperty(PropertyInfo property);

        IList<IRule> GetRulesForProperty(string propertyName);

        Validator<T>.RuleApplicationContext Apply(IRule rule);

        ValidationResult Validate(string propertyName);

        ValidationResult Validate();

        void FlushRules();
    }
}
