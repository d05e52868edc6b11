/*
 * Fluent options that put a DateTimeRangeRule on the binding, with its bounds written as
 * DateTime.ToString text, and return the binding for further chaining.
 */
using System;
using System.Linq.Expressions;
using Samurai.Validation.Rules;

namespace Samurai.Validation
{
    public static class DateTimeValidationExtensions
    {
        public static IRuleBinding<T, DateTime> FallsBetween<T>(this IRuleOptions<T, DateTime> options, DateTime startDate, DateTime endDate)
        {
            // Both ends are set, in the current culture's default format, which carries no
            // milliseconds.
            options.Binding.Rule = new DateTimeRangeRule { MinimumAllowed = startDate.ToString(), MaximumAllowed = endDate.ToString() };

            return options.Binding;
        }

        public static IRuleBinding<T, DateTime> IsEarlierThan<T>(this IRuleOptions<T, DateTime> options, DateTime dateToCompare)
        {
            // Subtracts one millisecond before formatting: 10:00:00.000 becomes 09:59:59.999,
            // stored as 09:59:59 because the text has no milliseconds.
            options.Binding.Rule = new DateTimeRangeRule { MaximumAllowed = dateToCompare.Subtract(new TimeSpan(0, 0, 0, 0, 1)).ToString() };

            return options.Binding;
        }

        public static IRuleBinding<T, DateTime> IsLaterThan<T>(this IRuleOptions<T, DateTime> options, DateTime dateToCompare)
        {
            // Adds 1 s to make the bound exclusive; since ToString drops milliseconds,
            // 10:00:00.000 becomes 10:00:01.
            options.Binding.Rule = new DateTimeRangeRule { MinimumAllowed = dateToCompare.AddSeconds(1).ToString() };

            return options.Binding;
        }
    }
}
