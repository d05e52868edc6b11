/*
 * Checks that a string property ends with SearchText, failing on a null or empty value.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public class EndsWithRule : TextSearchRule
    {
        public override void Validate()
        {
            EnsureTarget();

            if (string.IsNullOrEmpty(SearchText))
            {
                // Thrown before IsValid is reset, so a missing SearchText leaves IsValid as the
                // last run set it.
                throw new MissingMemberException("EndsWithRule", "SearchText");
            }

            IsValid = true;

            string value = PropertyUnderValidation.GetValue<string>();

            if (string.IsNullOrEmpty(value))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = string.Format("Does not end with: {0}", SearchText);
                }

                return;
            }

            // Case-sensitive, culture-aware comparison: with SearchText "com", "site.com" passes
            // and "site.COM" fails.
            if (!value.EndsWith(SearchText))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = string.Format("Value: {0} does not end with: {1}", value, SearchText);
                }
            }
        }
    }
}
