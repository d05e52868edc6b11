/*
 * Validates one target object against rules taken from its property attributes plus rules added in
 * code. Construction loads cloned attribute rules from ReflectionRegistry for the target's runtime
 * type and binds each to the target; Apply(...).To(...) and ApplyRuleToProperty add more rules to
 * the same per-property map. Validate runs every rule, or one property's rules, and gathers
 * failure messages into a ValidationResult. The sync lock guards ruleMap and covers rule
 * evaluation, so concurrent Validate calls on one instance run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Samurai.Validation.Reflection;
using Samurai.Validation.Rules;

namespace Samurai.Validation
{
    public class Validator<T> : IValidator<T>
    {        
        public static Validator<T> Create(T targetObject)
        {
            return new Validator<T>(targetObject);
        }

        private readonly object sync = new object();

        /// <summary>
        /// The object every attribute rule is bound to; set once by Analyze.
        /// </summary>
        private T target;
        private Type targetType;
        /// <summary>
        /// Property name to the live rule lists, which are this validator's own copies of the
        /// cached rules.
        /// </summary>
        private IDictionary<string, IList<IRule>> ruleMap;

        public Validator(T targetObject)
        {
            Target = targetObject;

            Analyze(targetObject);
        }

        public IList<IRule> GetRulesForProperty(PropertyInfo property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            return GetRulesForProperty(property.Name);
        }

        public IList<IRule> GetRulesForProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            IList<IRule> rulesForProperty;

            lock (sync)
            {
                if (!ruleMap.ContainsKey(propertyName))
                {
                    // Only properties carrying rule attributes, or given rules in code, have keys;
                    // an undecorated property throws here.
                    throw new ArgumentException(string.Format("No property named {0} was found on type {1}", propertyName, targetType));
                }

                rulesForProperty = ruleMap[propertyName];
            }

            // The stored list itself is returned, so adding to or clearing it changes what
            // Validate runs.
            return rulesForProperty;
        }

        /// <summary>
        /// Used as validator.Apply(rule).To("Name"), which adds the rule through
        /// ApplyRuleToProperty.
        /// </summary>
        public RuleApplicationContext Apply(IRule rule)
        {
            return new RuleApplicationContext(this, rule);
        }

        public sealed class RuleApplicationContext
        {
            private readonly Validator<T> validator;
            private readonly IRule rule;
            
            public RuleApplicationContext(Validator<T> validator, IRule rule)
            {
                this.validator = validator;
                this.rule = rule;
            }

            public void To(PropertyInfo property)
            {
                validator.ApplyRuleToProperty(rule, property);
            }

            public void To(string propertyName)
            {
                validator.ApplyRuleToProperty(rule, propertyName);
            }
        }

        public RuleBinding<T, TProperty> For<TProperty>(Expression<Func<T, TProperty>> expression)
        {
            return new RuleBinding<T, TProperty>(expression) { EncompassingValidator = this };
        }

        public IRuleOptions<T, TProperty> Ensure<TProperty>(Expression<Func<T, TProperty>> expression)
        {
            var binding = new RuleBinding<T, TProperty>(expression) { EncompassingValidator = this };

            return binding.Ensure();
        }

        public virtual ValidationResult Validate(string propertyName)
        {
            var result = true;
            var errorMessages = new List<string>();

            lock (sync)
            {
                if (!ruleMap.ContainsKey(propertyName))
                {
                    throw new ArgumentException(string.Format("No property named {0} was found on type {1}", propertyName, targetType.FullName));
                }

                var rulesAppliedToProperty = ruleMap[propertyName];

                foreach (IRule rule in rulesAppliedToProperty)
                {
                    // Rules run in the order they were added, and every one runs even after a
                    // failure.
                    rule.Validate();

                    if (!rule.IsValid)
                    {
                        result = false;
                        // The message is added as-is, even when null.
                        errorMessages.Add(rule.InvalidMessage);
                    }
                }
            }
            
            var validation = new ValidationResult
            {
                IsValid = result
            };

            if (!result)
            {
                // Replaces the constructor's empty map; with two failing rules on "Age", the
                // result holds Age mapped to both messages.
                validation.InvalidProperties = new Dictionary<string, string[]> { { propertyName, errorMessages.ToArray() } };
            }

            return validation;
        }

        public virtual ValidationResult Validate()
        {
            var result = new ValidationResult { IsValid = true };
            var rulesToEvaluate = new List<IRule>();

            lock (sync)
            {
                foreach (var item in ruleMap)
                {
                    rulesToEvaluate.AddRange(item.Value);
                }

                foreach (var rule in rulesToEvaluate)
                {
                    rule.Validate();

                    if (!rule.IsValid)
                    {
                        result.IsValid = false;

                        // Grouped by the rule's own bound property name, not the map key it was
                        // stored under.
                        string propName = rule.PropertyUnderValidation.PropertyInformation.Name;
                        string message = string.IsNullOrEmpty(rule.InvalidMessage) ? string.Empty : rule.InvalidMessage;
                        
                        if (result.InvalidProperties.ContainsKey(propName))
                        {
                            // Arrays are fixed size, so a second message for a property copies the
                            // array and appends: ["a"] becomes ["a", "b"].
                            var messages = new List<string>(result.InvalidProperties[propName])
                            {
                                message
                            };

                            result.InvalidProperties[propName] = messages.ToArray();
                        }
                        else
                        {
                            result.InvalidProperties.Add(propName, new[] { message });
                        }
                    }
                }

                return result;
            }
        }

        public void FlushRules()
        {
            lock (sync)
            {
                foreach (var kvp in ruleMap)
                {
                    // Empties each list but keeps the keys, so later lookups return empty lists
                    // instead of throwing; the registry cache is untouched because these are
                    // clones.
                    ruleMap[kvp.Key].Clear();
                }
            }
        }

        /// <summary>
        /// Rules stay bound to the target field, so assigning Target afterwards does not change the
        /// object they read.
        /// </summary>
        public T Target { get; set; }

        private void LoadAllRulesForTarget()
        {
            lock (sync)
            {
                // Fresh clones each time, so setting Owner below never alters the registry's
                // cached rules.
                ruleMap = ReflectionRegistry.Instance.GetAllRulesAppliedToType(targetType);

                foreach (var kvp in ruleMap)
                {
                    foreach (var rule in kvp.Value)
                    {
                        rule.PropertyUnderValidation.Owner = target;
                    }
                }
            }
        }

        private void Analyze(T targetObject)
        {
            target = targetObject;
            targetType = target.GetType();

            // Rebuilds the registry entry for the declared type on every construction, while the
            // map below is loaded for the runtime type, which the registry builds if it is absent.
            ReflectionRegistry.CacheRuleToPropertyMapForType(typeof(T));

            LoadAllRulesForTarget();
        }

        internal void ApplyRuleToProperty(IRule rule, string propertyName)
        {
            PropertyInfo property = targetType.GetProperty(propertyName);

            if (property == null)
            {
                throw new ArgumentException(string.Format("No property named {0} was found on type {1}", propertyName, targetType.FullName));
            }

            ApplyRuleToProperty(rule, property);
        }

        internal void ApplyRuleToProperty(IRule rule, PropertyInfo property)
        {
            // A rule that is already bound keeps its own property and owner; only an unbound rule
            // is tied to this target.
            if (rule.PropertyUnderValidation == null)
            {
                rule.PropertyUnderValidation = new ValidatedProperty(property, target);
            }

            lock (sync)
            {
                if (!ruleMap.ContainsKey(property.Name))
                {
                    // Adds a key for a property that had no attribute rules; adding the same rule
                    // twice makes it run twice.
                    ruleMap.Add(property.Name, new List<IRule> { rule });
                }
                else
                {
                    ruleMap[property.Name].Add(rule);
                }
            }
        }
    }
}
