/*
 * Builds and caches, per type, a map from property name to the rule attributes placed on that
 * property, and hands out copies of it. All state is static and guarded by one lock, so the
 * singleton instance and the static cache method share the same map. GetAllRulesAppliedToType
 * fills the cache on first request and returns a new dictionary of cloned rules, so callers can
 * bind owners and change lists without touching the cached instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Samurai.Validation.Rules;

namespace Samurai.Validation.Reflection
{
    public class ReflectionRegistry
    {
        /// <summary>
        /// The single lock for every read and write of typeToRuleMap.
        /// </summary>
        private static readonly object syncRoot = new object();
        public static readonly ReflectionRegistry Instance = new ReflectionRegistry();

        /// <summary>
        /// Keyed by type, then by property name, to the rule instances built from that property's
        /// attributes.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, IList<IRule>>> typeToRuleMap;

        private ReflectionRegistry()
        {
            lock (syncRoot)
            {
                // The private constructor runs once, for Instance, and starts the cache empty.
                typeToRuleMap = new Dictionary<Type, Dictionary<string, IList<IRule>>>();
            }
        }

        public Dictionary<string, IList<IRule>> GetAllRulesAppliedToType(Type type)
        {
            // The check, the build and the read share the lock, so no caller sees a half-built map.
            lock (syncRoot)
            {
                if (!typeToRuleMap.ContainsKey(type))
                {
                    // Monitor locks are reentrant, so this call takes the same lock again on this
                    // thread without blocking.
                    CacheRuleToPropertyMapForType(type);
                }

                var cachedRulesForType = typeToRuleMap[type];

                // Each list is cloned rule by rule, giving the caller new rule objects with their
                // own ValidatedProperty.
                Dictionary<string, IList<IRule>> map = new Dictionary<string, IList<IRule>>(cachedRulesForType.Count);

                foreach (var kvp in cachedRulesForType)
                {
                    map.Add(kvp.Key, CloneRuleList(kvp.Value));
                }

                return map; 
            }
        }

        /// <summary>
        /// Every type gets an entry, an empty map for a type with no rule attributes. The cached
        /// rules have a property but no owner.
        /// </summary>
        public static void CacheRuleToPropertyMapForType(Type type)
        {              
            // The whole build holds the lock, so no reader sees a type's map half-filled.
            lock (syncRoot)
            {
                PropertyInfo[] properties = type.GetProperties();

                foreach (var property in properties)
                {
                    // Inherited attributes count; an attribute is kept when its type implements an
                    // interface named like IRule, directly or through a base class such as Rule.
                    var attrsAppliedToProperty = property.GetCustomAttributes(true).Where(o => o.GetType().GetInterface(typeof(IRule).Name) != null).ToList();

                    if (attrsAppliedToProperty.Count == 0)
                    {
                        continue;
                    }

                    var rulesAppliedToProperty = new List<IRule>(attrsAppliedToProperty.Count);

                    foreach (var attrAppliedToProperty in attrsAppliedToProperty)
                    {
                        IRule rule = (IRule)attrAppliedToProperty;
                        rule.PropertyUnderValidation = new ValidatedProperty(property);

                        rulesAppliedToProperty.Add(rule);
                    }

                    // Running this again for a type replaces each property's list with newly built
                    // rule instances.
                    if (!typeToRuleMap.ContainsKey(type))
                    {
                        typeToRuleMap.Add(type,
                                          new Dictionary<string, IList<IRule>>
                                          {
                                              {property.Name, rulesAppliedToProperty}
                                          });
                    }
                    else if (!typeToRuleMap[type].ContainsKey(property.Name))
                    {
                        typeToRuleMap[type].Add(property.Name, rulesAppliedToProperty);
                    }
                    else
                    {
                        typeToRuleMap[type][property.Name] = rulesAppliedToProperty;
                    }
                }

                if (!typeToRuleMap.ContainsKey(type))
                {
                    typeToRuleMap.Add(type, new Dictionary<string, IList<IRule>>());
                }
            }
        }

        private static IList<IRule> CloneRuleList(IList<IRule> cachedRules)
        {
            var list = new List<IRule>(cachedRules.Count);

            foreach (var cachedRule in cachedRules)
            {
                // Relies on each cached rule implementing Clone; Rule.Clone gives the copy its own
                // ValidatedProperty.
                list.Add((IRule)cachedRule.Clone());
            }

            return list;
        }
    }
}
