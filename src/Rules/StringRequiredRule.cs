/*
 * Replaces the base check entirely without calling it. It reads the value as a string, so a null
 * or empty value fails with its own message. A value that is not a string makes the cast in
 * GetValue throw.
 */
namespace Samurai.Validation.Rules
{
    using System;

    [Serializable]
    public class StringRequiredRule : RequiredRule
    {
        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            var value = PropertyUnderValidation.GetValue<string>();

            if (string.IsNullOrEmpty(value))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Value is missing";
                }
            }
        }
    }
}
