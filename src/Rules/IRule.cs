namespace Samurai.Validation.Rules
{
    using System;

    public interface IRule : ICloneable
    {
        /// <summary>
        /// Each Validate call resets IsValid to true before checking.
        /// </summary>
        bool IsValid { get; set; }

        string InvalidMessage { get; set; }

        void Validate();

        ValidatedProperty PropertyUnderValidation { get; set; }

        /// <summary>
        /// Called first by every rule's Validate.
        /// </summary>
        void EnsureTarget();
    }
}
