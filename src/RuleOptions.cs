/*
 * Carrier for the rule binding that fluent rule methods set a rule on and return.
 */
using System.Linq.Expressions;
using Samurai.Validation.Rules;

namespace Samurai.Validation
{
    public class RuleOptions<T, TProperty> : IRuleOptions<T, TProperty>
    {
        public IRuleBinding<T, TProperty> Binding { get; set; }
    }
}
