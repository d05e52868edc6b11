/*
 * Pairs a property's reflection info with the object it is read from, so rules can fetch the
 * current value. Owner can be set after construction and must refer to the target object before
 * GetValue is called.
 */
namespace Samurai.Validation
{
    using System.Reflection;

    [System.Serializable]
    public class ValidatedProperty
    {
        /// <summary>
        /// Leaves the owner unset; it is bound to a target later.
        /// </summary>
        public ValidatedProperty(PropertyInfo propertyInfo)
            : this(propertyInfo, null)
        {
        }

        /// <summary>
        /// Pass null as the owner only for a static property. An instance property read with a null
        /// owner throws.
        /// </summary>
        public ValidatedProperty(PropertyInfo propertyInfo, object owner)
        {
            PropertyInformation = propertyInfo;
            Owner = owner;
        }

        public PropertyInfo PropertyInformation { get; set; }

        public object Owner { get; set; }

        public T GetValue<T>()
        {
            // The getter runs on every call, so each rule sees the owner's current value.
            var value = PropertyInformation.GetValue(Owner, null);

            // Null becomes default(T): 0 for long and DateTime.MinValue for DateTime. A non-null
            // value is cast directly, so the type must match exactly; an int property read as long
            // throws InvalidCastException.
            return value != null ? (T)value : default(T);
        }
    }
}
