/*
 * Base for rules that test a string property against SearchText.
 */
using System;

namespace Samurai.Validation.Rules
{
    [Serializable]
    public abstract class TextSearchRule : Rule
    {
        public string SearchText { get; set; }
    }
}
