/*
 * Checks that a string property parses as a DateTime, failing with a default message unless one is
 * already set.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public class DateTimeConversionRule : Rule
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

            DateTime result;

            // Runs even after an empty value; TryParse fails on it too, and the earlier message
            // stays.
            if (!DateTime.TryParse(value, out result))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Could not convert to DateTime";
                }
            }
        }
    }
}
