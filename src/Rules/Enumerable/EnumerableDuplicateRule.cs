namespace Samurai.Validation.Rules.Enumerable
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class EnumerableDuplicateRule : Rule
    {
        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            // Only interfaces are checked, so a property typed exactly as IEnumerable is reported
            // as not enumerable.
            if (!PropertyUnderValidation.PropertyInformation.PropertyType.GetInterfaces().Contains(typeof(IEnumerable)))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Target does not implement IEnumerable";
                }

                return;
            }

            var items = PropertyUnderValidation.GetValue<IEnumerable>();

            if (items == null)
            {
                // A null collection counts as valid.
                return;
            }

            // Copied into a list so the source is enumerated once, whatever it yields on a second
            // pass.
            var itemList = new List<object>();

            foreach (var item in items)
            {
                itemList.Add(item);
            }

            foreach (var item in itemList)
            {
                var currentInstance = item;
                // Equals handles null items; the scan is quadratic, so 1000 items take a million
                // comparisons.
                if (itemList.Count(i => Equals(i, currentInstance)) > 1)
                {
                    IsValid = false;

                    if (string.IsNullOrEmpty(InvalidMessage))
                    {
                        InvalidMessage = "At least one duplicate found";
                    }
                }
            }
        }
    }
}
