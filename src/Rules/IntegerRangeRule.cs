/*
 * Checks an int property against optional inclusive bounds parsed from the inherited
 * MinimumAllowed and MaximumAllowed text.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public class IntegerRangeRule : RangeRule
    {
        #region Properties

        /// <summary>
        /// Parsed on every read; empty text means no lower bound, and non-numeric text throws with
        /// a conversion message.
        /// </summary>
        public int? Minimum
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
        /// Same parsing as Minimum, for the upper bound.
        /// </summary>
        public int? Maximum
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

        #endregion

        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            int value = PropertyUnderValidation.GetValue<int>();

            // Bounds are inclusive: with Minimum 5 and Maximum 10, values 5 and 10 pass while 4
            // and 11 fail.
            if (Minimum != null && value < Minimum)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Integer is less than minimum required";
                }
            }

            // Checked even after a minimum failure; if both fail, the first message set is the one
            // kept.
            if (Maximum != null && value > Maximum)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Integer is more than maximum required";
                }
            }
        }
    }
}
