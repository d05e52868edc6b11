/*
 * Checks a string property against RegularExpression, failing on null, empty or non-matching
 * values.
 */
using System;
using System.Text.RegularExpressions;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public class RegexMatchRule : Rule
    {
        public string RegularExpression { get; set; }

        public override void Validate()
        {
            EnsureTarget();

            if (string.IsNullOrEmpty(RegularExpression))
            {
                // Thrown before IsValid is reset.
                throw new MissingMemberException("RegexMatchRule", "RegularExpression");
            }

            IsValid = true;

            string targetValue = PropertyUnderValidation.GetValue<string>();

            // IsMatch succeeds on a match anywhere in the text: pattern "\d+" accepts "ab1" unless
            // anchored with ^ and $.
            if (string.IsNullOrEmpty(targetValue) || !Regex.IsMatch(targetValue, RegularExpression))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Could not match expression";
                }
            }
        }
    }
}
