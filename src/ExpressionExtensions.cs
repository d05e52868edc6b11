/*
 * Gets the member that a property-selector lambda such as x => x.Name refers to. It unwraps one
 * unary node first, so selectors whose body is a conversion still resolve.
 */
namespace Samurai.Validation
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    public static class ExpressionExtensions
    {
        public static MemberInfo GetProperty<T, TProperty>(this Expression<Func<T, TProperty>> expression)
        {
            var member = RemoveUnary(expression.Body);

            return member != null ? member.Member : null;
        }

        /// <summary>
        /// Only one unary level is stripped. A body that is not member access after that, such as a
        /// method call, gives null.
        /// </summary>
        private static MemberExpression RemoveUnary(Expression toUnwrap)
        {
            return toUnwrap is UnaryExpression ? ((UnaryExpression)toUnwrap).Operand as MemberExpression : toUnwrap as MemberExpression;
        }
    }
}
