/*
 * Hides GetType from editor completion on fluent objects so only builder members are listed.
 */
namespace Samurai.Validation
{
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IFluent
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Type GetType();
    }
}
