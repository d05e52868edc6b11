using System;
using System.Collections;
using System.Linq;

namespace Samurai.Validation.Rules.Enumerable
{
    [Serializable]
    public class EnumerableNotEmptyRule : Rule
    {
        /// <summary>
        /// Fails, with a default message, when the property type neither is nor implements
        /// IEnumerable, when the value is null or when it yields no items. A caller-set
        /// InvalidMessage always takes precedence.
        /// </summary>
        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            if (!typeof(IEnumerable).IsAssignableFrom(PropertyUnderValidation.PropertyInformation.PropertyType))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Target does not implement IEnumerable";
                }

                return;
            }

            var enumerable = PropertyUnderValidation.GetValue<IEnumerable>();

            if (enumerable == null)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Enumerable is null";
                }

                return;
            }

            int count = 0;

            // Stops after the first item, so large or lazy sequences are never fully enumerated.
            foreach (var item in enumerable)
            {
                count++;

                break;
            }

            if (count == 0)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Enumerable is emtpy";
                }
            }
        }
    }
}
