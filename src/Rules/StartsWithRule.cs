/*
 * Fails a string property that does not begin with SearchText. An empty SearchText throws, before
 * IsValid is reset.
 */
namespace Samurai.Validation.Rules
{
    using System;

    [Serializable]
    public class StartsWithRule : TextSearchRule
    {
        public override void Validate()
        {
            EnsureTarget();

            if (string.IsNullOrEmpty(SearchText))
            {
                throw new MissingMemberException("StartsWithRule", "SearchText");
            }

            IsValid = true;

            var value = PropertyUnderValidation.GetValue<string>();

            // A null or empty value fails with a shorter message, since there is no value to
            // quote.
            if (string.IsNullOrEmpty(value))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = string.Format("Does not start with: {0}", SearchText);
                }

                return;
            }

            // StartsWith(string) is case-sensitive and uses the current culture. "Hello" passes
            // with "He" but fails with "he".
            if (!value.StartsWith(SearchText))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = string.Format("Value: {0} does not start with: {1}", value, SearchText);
                }
            }
        }
    }
}
