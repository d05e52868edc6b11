/*
 * Fluent extensions for collection properties. Each one puts a new rule on the options' binding
 * and returns that binding for chaining. In RuleBinding, assigning Rule also ties the rule to the
 * validator's target and registers it with the validator.
 */
namespace Samurai.Validation
{
    using System.Collections;
    using Rules.Enumerable;


    public static class EnumerableValidationExtensions
    {
        public static IRuleBinding<T, IEnumerable> DoesNotContainDuplicates<T>(
            this IRuleOptions<T, IEnumerable> options)
        {
            options.Binding.Rule = new EnumerableDuplicateRule();
            return options.Binding;
        }

        public static IRuleBinding<T, IEnumerable> IsNotEmpty<T>(
            this IRuleOptions<T, IEnumerable> options)
        {
            options.Binding.Rule = new EnumerableNotEmptyRule();
            return options.Binding;
        }
    }
}
