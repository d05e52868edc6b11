/*
 * Checks that a string property parses as an Int32, failing with a default message unless one is
 * already set.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public class IntegerConversionRule : Rule
    {
        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            string value = PropertyUnderValidation.GetValue<string>();

            if (string.IsNullOrEmpty(value))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "No value provided";
                }
            }

            int result;

            // Also reached for an empty value; out-of-range text such as "2147483648" fails here
            // too.
            if (!int.TryParse(value, out result))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Could not convert to integer";
                }
            }
        }
    }
}
