/*
 * Checks that a string property names a member of the enum type given by name in EnumType. The
 * checks run in order, and the first failure ends the run: missing value, then unresolved type,
 * then a failed parse. Each failure sets IsValid false and fills InvalidMessage only if empty.
 */
namespace Samurai.Validation.Rules
{
    using System;

    [Serializable]
    public class EnumConversionRule : Rule
    {
        /// <summary>
        /// The type name is resolved by Type.GetType. Without an assembly part, only the calling
        /// assembly and mscorlib are searched.
        /// </summary>
        public string EnumType { get; set; }

        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            var value = PropertyUnderValidation.GetValue<string>();

            if (string.IsNullOrEmpty(value))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "No value provided";
                }

                return;
            }

            // The lookup ignores case, and an unknown type gives null instead of throwing.
            var typeOfEnum = Type.GetType(EnumType, false, true);

            if (typeOfEnum == null)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = string.Format("Invalid EnumType provided: {0}", EnumType);
                }

                return;
            }

            try
            {
                // Parsing ignores case, so "red" matches Red. Numeric text such as "7" and
                // comma-separated names also parse. Only ArgumentException is caught, so an
                // OverflowException from an out-of-range number propagates.
                Enum.Parse(typeOfEnum, value, true);
            }
            catch (ArgumentException)
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = string.Format("Could not convert to member of enumeration: {0}", value);
                }
            }
        }
    }
}
