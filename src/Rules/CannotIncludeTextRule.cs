/*
 * Fails a string property that contains SearchText. A null value passes.
 */
namespace Samurai.Validation.Rules
{
    using System;

    [Serializable]
    public class CannotIncludeTextRule : TextSearchRule
    {
        public override void Validate()
        {
            EnsureTarget();

            // A missing search text throws.
            if (string.IsNullOrEmpty(SearchText))
            {
                throw new MissingMemberException("CannotIncludeTextRule", "SearchText");
            }

            // IsValid is reset only after the SearchText check, so a throw leaves it as the
            // previous run set it.
            IsValid = true;

            var value = PropertyUnderValidation.GetValue<string>();

            // Contains is ordinal and case-sensitive: with SearchText "B", the value "abc" passes
            // and "aBc" fails.
            if (value == null || !value.Contains(SearchText))
            {
                return;
            }

            IsValid = false;

            if (string.IsNullOrEmpty(InvalidMessage))
            {
                // The default message is set only when none exists, and it stays on the rule for
                // later runs.
                InvalidMessage = string.Format("String cannot contain text: {0}", SearchText);
            }
        }
    }
}
