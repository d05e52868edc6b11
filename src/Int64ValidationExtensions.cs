/*
 * Fluent range extension for long properties.
 */
namespace Samurai.Validation
{
    using Rules;

    public static class Int64ValidationExtensions
    {
        public static IRuleBinding<T, long> IsBetween<T>(this IRuleOptions<T, long> options, long min, long max)
        {
            // Bounds are stored as text and parsed back by Int64RangeRule. Both ends are
            // inclusive, so IsBetween(1, 5) accepts 1 and 5.
            options.Binding.Rule = new Int64RangeRule { MinimumAllowed = min.ToString(), MaximumAllowed = max.ToString() };
            return options.Binding;
        }
    }
}
