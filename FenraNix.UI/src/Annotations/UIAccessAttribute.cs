/*
 * Holds the read and write access conditions for a class or property. Each side is a property name
 * paired with a value, and both values default to true. Every constructor chains to the
 * parameterless one, which sets both values to true. Each constructor then overwrites only the
 * members it receives. The obsolete Read/Write members forward to the CanRead/CanWrite members, so
 * old and new names share the same storage.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UIAccessAttribute : UIAttribute
    {
        [RelatedProperty(Suffix = "CanRead", IsOneWay = true)]
        public string CanReadProperty { get; set; }
        /// <summary>
        /// Stays true unless it is passed in or assigned, because every constructor runs this()
        /// first.
        /// </summary>
        public object CanReadValue { get; set; }

        [RelatedProperty(Suffix = "CanWrite", IsOneWay = true)]
        public string CanWriteProperty { get; set; }
        public object CanWriteValue { get; set; }

        /// <summary>
        /// Sets both values before any other constructor body runs, so an attribute that names only
        /// CanReadProperty still has CanReadValue == true.
        /// </summary>
        public UIAccessAttribute()
        {
            CanReadValue = true;
            CanWriteValue = true;
        }
        /// <summary>
        /// Only the read side is named; CanWriteProperty stays null and CanWriteValue stays true.
        /// </summary>
        public UIAccessAttribute(string canReadProperty) : this()
        {
            CanReadProperty = canReadProperty;
        }
        public UIAccessAttribute(string canReadProperty, object canReadValue) : this()
        {
            CanReadProperty = canReadProperty;
            CanReadValue = canReadValue;
        }
        public UIAccessAttribute(string canReadProperty, object canReadValue, string canWriteProperty, object canWriteValue) : this()
        {
            CanReadProperty = canReadProperty;
            CanReadValue = canReadValue;
            CanWriteProperty = canWriteProperty;
            CanWriteValue = canWriteValue;
        }

        #region Obsolete

        /// <summary>
        /// These aliases have no fields of their own; each getter and setter forwards to the
        /// matching Can* property, so setting ReadProperty changes CanReadProperty.
        /// </summary>
        [Obsolete("Please use CanReadProperty instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ReadProperty
        {
            get => CanReadProperty;
            set => CanReadProperty = value;
        }
        [Obsolete("Please use CanReadValue instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ReadValue
        {
            get => CanReadValue;
            set => CanReadValue = value;
        }
        [Obsolete("Please use CanWriteProperty instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string WriteProperty
        {
            get => CanWriteProperty;
            set => CanWriteProperty = value;
        }
        [Obsolete("Please use CanWriteValue instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object WriteValue
        {
            get => CanWriteValue;
            set => CanWriteValue = value;
        }

        #endregion
    }
}
