/*
 * Fails a collection property when any element appears more than once. A property whose type is
 * not IEnumerable fails at once. A null collection passes. Otherwise the elements are copied into
 * a list, and each one is counted against the whole list.
 */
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

            // A property typed IEnumerable, or of a type that implements it, is enumerable.
            if (!typeof(IEnumerable).IsAssignableFrom(PropertyUnderValidation.PropertyInformation.PropertyType))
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
                // A null collection is treated as valid. Combine with a required rule to reject
                // it.
                return;
            }

            // Copying means the source is enumerated only once, even though the counting pass
            // walks the list again for every element.
            var itemList = new List<object>();

            foreach (var item in items)
            {
                itemList.Add(item);
            }

            foreach (var item in itemList)
            {
                // The static Equals treats two nulls as equal, and otherwise uses the element's
                // own Equals, so boxed numbers compare by value. For [1, 2, 1], element 1 counts 2
                // and the rule fails. The loop keeps going after a failure, but the message is set
                // only once.
                if (itemList.Count(i => Equals(i, item)) > 1)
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
