/*
 * Checks a long property against optional inclusive bounds held as text in MinimumAllowed and
 * MaximumAllowed. Minimum and Maximum parse that text on every access. An empty bound means no
 * limit. Validate runs the lower check, then the upper one, and each fills InvalidMessage only if
 * it is still empty.
 */
namespace Samurai.Validation.Rules
{
    using System;

    [Serializable]
    public class Int64RangeRule : RangeRule
    {
        public long? Minimum
        {
            get
            {
                // Null or empty text means there is no lower bound.
                if (string.IsNullOrEmpty(MinimumAllowed))
                {
                    return null;
                }
                // With default integer parsing, text with group separators such as "1,000" does
                // not parse.
                long minimumValue;

                // Text that does not parse as long throws instead of failing validation.
                if (!long.TryParse(MinimumAllowed, out minimumValue))
                {
                    throw new Exception(ErrorFormatter.FormatConversionErrorMessage<long>(MinimumAllowed));
                }

                return minimumValue;
            }
        }

        public long? Maximum
        {
            get
            {
                if (string.IsNullOrEmpty(MaximumAllowed))
                {
                    return null;
                }
                long maxValue;

                if (!long.TryParse(MaximumAllowed, out maxValue))
                {
                    throw new Exception(ErrorFormatter.FormatConversionErrorMessage<long>(MaximumAllowed));
                }

                return maxValue;
            }
        }

        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            // A null value, possible for a long? property, is read as 0.
            var value = PropertyUnderValidation.GetValue<long>();

            // Lifted comparison: with bounds "10" and "20", a value of 25 passes this check and
            // fails the next one.
            if (Minimum != null && value < Minimum)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Value is less than minimum required";
                }
            }

            if (Maximum != null && value > Maximum)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Value is more than maximum required";
                }
            }
        }
    }
}
