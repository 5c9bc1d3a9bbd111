/*
 * Property attribute that carries a read property name and value and a write property name and
 * value, plus a related-properties flag. Every constructor chains to the parameterless one, so
 * UseRelatedProperties, ReadValue and WriteValue start as true unless a constructor replaces them.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UIAccessAttribute : Attribute
    {
        public UIAccessAttribute()
        {
            UseRelatedProperties = true;
            ReadValue = true;
            WriteValue = true;
        }

        public UIAccessAttribute(string readProperty) : this()
        {
            ReadProperty = readProperty;
        }

        /// <summary>
        /// ReadValue replaces the true default, while WriteValue keeps true and WriteProperty stays
        /// null.
        /// </summary>
        public UIAccessAttribute(string readProperty, object readValue) : this()
        {
            ReadProperty = readProperty;
            ReadValue = readValue;
        }

        public UIAccessAttribute(string readProperty, object readValue, string writeProperty, object writeValue) : this()
        {
            ReadProperty = readProperty;
            ReadValue = readValue;
            WriteProperty = writeProperty;
            WriteValue = writeValue;
        }

        public bool UseRelatedProperties { get; set; }

        public string ReadProperty { get; set; }

        public object ReadValue { get; set; }

        public string WriteProperty { get; set; }

        public object WriteValue { get; set; }
    }
}
