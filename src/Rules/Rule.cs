/*
 * Base for attribute rules: each rule is placed on properties, bound to a property and owner
 * through PropertyUnderValidation, then its Validate sets IsValid and, on failure, InvalidMessage.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public abstract class Rule : Attribute, IRule, ICloneable
    {
        public abstract void Validate();

        public bool IsValid { get; set; }

        /// <summary>
        /// Subclasses only fill this when it is empty, so a message from an earlier run or from a
        /// caller stays.
        /// </summary>
        public string InvalidMessage { get; set; }

        public ValidatedProperty PropertyUnderValidation { get; set; }

        public void EnsureTarget()
        {
            // The exception is named after the concrete rule type, for example StringLengthRule.
            if (PropertyUnderValidation == null)
            {
                throw new MissingMemberException(this.GetType().Name, "PropertyUnderValidation");
            }
        }

        public object Clone()
        {
            // Shallow copy with its own ValidatedProperty, so each copy can be bound to a different owner
            var clone = (Rule)MemberwiseClone();

            if (PropertyUnderValidation != null)
            {
                clone.PropertyUnderValidation = new ValidatedProperty(PropertyUnderValidation.PropertyInformation, PropertyUnderValidation.Owner);
            }

            return clone;
        }
    }
}
