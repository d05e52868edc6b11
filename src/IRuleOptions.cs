/*
 * Gives rule extension methods a way back to the binding whose Rule they set.
 */
namespace Samurai.Validation
{
    using System.ComponentModel;

    public interface IRuleOptions<T, TProperty>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IRuleBinding<T, TProperty> Binding { get; set; }
    }
}
