/*
 * Checks a DateTime property against optional inclusive bounds held as text in MinimumAllowed and
 * MaximumAllowed. Minimum and Maximum parse that text on every access. An empty bound means no
 * limit, and unparsable text throws rather than failing validation. Validate runs both checks and
 * records a failure message only if none is already set.
 */
namespace Samurai.Validation.Rules
{
    using System;

    [Serializable]
    public class DateTimeRangeRule : RangeRule
    {
        public DateTime? Minimum
        {
            get
            {
                // Null or empty text means there is no lower bound.
                if (string.IsNullOrEmpty(MinimumAllowed))
                {
                    return null;
                }
                DateTime minimumValue;

                // Parsing follows the current culture, so the same text can parse differently
                // depending on the machine's settings.
                if (!DateTime.TryParse(MinimumAllowed, out minimumValue))
                {
                    throw new Exception(ErrorFormatter.FormatConversionErrorMessage<DateTime>(MinimumAllowed));
                }

                return minimumValue;
            }
        }

        public DateTime? Maximum
        {
            get
            {
                if (string.IsNullOrEmpty(MaximumAllowed))
                {
                    return null;
                }

                DateTime maxValue;

                if (!DateTime.TryParse(MaximumAllowed, out maxValue))
                {
                    throw new Exception(ErrorFormatter.FormatConversionErrorMessage<DateTime>(MaximumAllowed));
                }

                return maxValue;
            }
        }

        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            // A null property value becomes default(DateTime), DateTime.MinValue, which fails any
            // set minimum.
            var value = PropertyUnderValidation.GetValue<DateTime>();

            // Comparisons with a null bound are skipped. Both checks always run, so if Minimum is
            // later than Maximum, a value can fail both and keep the first message.
            if (Minimum != null && value < Minimum)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "DateTime is before minimum required";
                }
            }

            if (Maximum != null && value > Maximum)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "DateTime is after maximum required";
                }
            }
        }
    }
}
