/*
 * Checks a string property's length against optional inclusive MinimumLength and MaximumLength,
 * stopping at the first failure so only one message is set.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public class StringLengthRule : LengthRule
    {
        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            string value = PropertyUnderValidation.GetValue<string>();

            // Null always fails, even with no bounds set.
            if (value == null)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Value cannot be null";
                }

                return;
            }

            // An empty string fails only against a positive minimum; otherwise it falls through to
            // the general checks below.
            if (value == string.Empty)
            {
                if (MinimumLength != null && MinimumLength > 0)
                {
                    IsValid = false;

                    if (string.IsNullOrEmpty(InvalidMessage))
                    {
                        InvalidMessage = string.Format("Value does not meet minimum length of: {0}", MinimumLength.Value);
                    }

                    return;
                }
            }

            // With no bounds, any non-null string passes.
            if (MinimumLength == null && MaximumLength == null)
            {
                return;
            }

            // With bounds 3 and 5: "ab" fails here, "abcdef" fails the maximum check, and "abcd"
            // passes both.
            if (MinimumLength != null)
            {
                if (value.Length < MinimumLength.Value)
                {
                    IsValid = false;

                    if (string.IsNullOrEmpty(InvalidMessage))
                    {
                        InvalidMessage = string.Format("Value does not meet minimum length of: {0}", MinimumLength.Value);
                    }

                    return;
                }
            }

            // Inclusive upper bound: a length equal to MaximumLength passes.
            if (MaximumLength != null)
            {
                if (value.Length > MaximumLength.Value)
                {
                    IsValid = false;

                    if (string.IsNullOrEmpty(InvalidMessage))
                    {
                        InvalidMessage = string.Format("Value exceeds maximum length of: {0}", MaximumLength.Value);
                    }
                }
            }
        }
    }
}
