/*
 * Fails a property whose value is null, or a string property whose value is empty.
 */
namespace Samurai.Validation.Rules
{
    using System;

    [Serializable]
    public class RequiredRule : Rule
    {
        private static readonly string defaultInvalidMessage = "Value is required";

        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            var value = PropertyUnderValidation.GetValue<object>();

            // A null value fails and returns, so the string check only ever sees non-null values.
            if (value == null)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = defaultInvalidMessage;
                }

                return;
            }

            // Only properties declared exactly as string get the empty check. Value types are
            // never null once boxed, so an int of 0 passes.
            if (PropertyUnderValidation.PropertyInformation.PropertyType == typeof(string))
            {
                // The property is read a second time, through its getter, as a string.
                var stringValue = PropertyUnderValidation.GetValue<string>();

                if (string.IsNullOrEmpty(stringValue))
                {
                    IsValid = false;

                    if (string.IsNullOrEmpty(InvalidMessage))
                    {
                        InvalidMessage = defaultInvalidMessage;
                    }
                }
            }
        }
    }
}
