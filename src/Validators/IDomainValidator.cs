/*
 * Validator driven by a supplied action: set the logic, validate a target, then read Result.
 */
namespace Samurai.Validation.Validators
{
    using System;

    public interface IDomainValidator<T>
    {
        void SetValidationLogic(Action<T> validationAction);

        void Validate(T target);

        ValidationResult Result { get; }
    }
}
