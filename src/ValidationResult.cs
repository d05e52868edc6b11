/*
 * Carries the outcome of a validation: an overall flag and failure messages keyed by property
 * name.
 */
using System;
using System.Collections.Generic;

namespace Samurai.Validation
{
    [Serializable]
    public class ValidationResult
    {
        public ValidationResult()
        {
            IsValid = true;
            InvalidProperties = new Dictionary<string, string[]>();
        }

        public string GetFirstMessage()
        {
            if (IsValid)
            {
                return string.Empty;
            }

            // Returns the first message of whichever entry the dictionary enumerates first, or
            // empty when that entry has no messages.
            foreach (var messages in InvalidProperties.Values)
            {
                return messages.Length > 0 ? messages[0] : string.Empty;
            }

            return string.Empty;
        }

        public bool IsValid { get; set; }

        public IDictionary<string, string[]> InvalidProperties { get; set; }
    }
}
