/*
 * Holds a caller-supplied action and runs it on each Validate, after replacing Result with a new,
 * valid ValidationResult.
 */
using System;

namespace Samurai.Validation.Validators
{
    public class DomainValidator<T> : IDomainValidator<T>
    {
        public virtual void SetValidationLogic(Action<T> validationAction)
        {
            action = validationAction;
        }

        private Action<T> action;

        public virtual void Validate(T target)
        {
            Result = new ValidationResult();

            // Throws if SetValidationLogic was never called.
            action.Invoke(target);
        }

        public ValidationResult Result { get; private set; }
    }
}
