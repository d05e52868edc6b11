/*
 * Checks that a string property contains SearchText, failing on a null or empty value.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public class MustIncludeTextRule : TextSearchRule
    {
        public override void Validate()
        {
            EnsureTarget();

            if (string.IsNullOrEmpty(SearchText))
            {
                // Thrown before IsValid is reset, so IsValid keeps whatever the previous run set.
                throw new MissingMemberException("MustIncludeTextRule", "SearchText");
            }

            IsValid = true;

            string value = PropertyUnderValidation.GetValue<string>();

            if (string.IsNullOrEmpty(value))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    // Empty input fails with the short message, since there is no value to quote.
                    InvalidMessage = string.Format("Could not match text: {0}", SearchText);
                }

                return;
            }

            // Ordinal, case-sensitive search: SearchText "ab" matches "cab" but not "CAB".
            if (!value.Contains(SearchText))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = string.Format("Could not match text: {0} in string: {1}", SearchText, value);
                }
            }
        }
    }
}
