/*
 * Holds minimum and maximum bounds as text for range rules, and LengthRule turns that text into
 * optional integer lengths for length checks.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public abstract class RangeRule : Rule
    {
        /// <summary>
        /// Subclasses treat null or empty text as no bound.
        /// </summary>
        public string MinimumAllowed { get; set; }

        public string MaximumAllowed { get; set; }
    }

    [Serializable]
    public abstract class LengthRule : RangeRule
    {
        /// <summary>
        /// Parsed on each read; empty gives null, and text that int.TryParse rejects, such as
        /// "3.5", throws.
        /// </summary>
        public int? MinimumLength
        {
            get
            {
                if (string.IsNullOrEmpty(MinimumAllowed))
                {
                    return null;
                }

                int value;

                if (!int.TryParse(MinimumAllowed, out value))
                {
                    throw new Exception(ErrorFormatter.FormatConversionErrorMessage<int>(MinimumAllowed));
                }

                return value;
            }
        }

        /// <summary>
        /// Same rules as MinimumLength, applied to MaximumAllowed.
        /// </summary>
        public int? MaximumLength
        {
            get
            {
                if (string.IsNullOrEmpty(MaximumAllowed))
                {
                    return null;
                }

                int value;

                if (!int.TryParse(MaximumAllowed, out value))
                {
                    throw new Exception(ErrorFormatter.FormatConversionErrorMessage<int>(MaximumAllowed));
                }

                return value;
            }
        }
    }
}
