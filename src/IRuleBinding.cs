/*
 * Contract for one property's binding. Ensure returns options that extension methods use to set
 * Rule, WithMessage overrides that rule's message, and Validate runs the encompassing validator
 * for this property.
 */
namespace Samurai.Validation
{
    using System.ComponentModel;
    using Rules;

    public interface IRuleBinding<T, TProperty>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IRule Rule { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Validator<T> EncompassingValidator { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        IRuleOptions<T, TProperty> Options { get; set; }

        IRuleOptions<T, TProperty> Ensure();

        ValidationResult Validate();

        void WithMessage(string message);
    }
}
