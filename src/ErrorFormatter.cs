/*
 * Builds the message thrown when a range bound's text cannot be parsed as the rule's value type.
 */
namespace Samurai.Validation
{
    public static class ErrorFormatter
    {
        public const string ConversionErrorMessage = "Value could not be converted to valid {0}: {1}";

        public static string FormatConversionErrorMessage<T>(object value)
        {
            return string.Format(ConversionErrorMessage, typeof(T), value);
        }
    }
}
