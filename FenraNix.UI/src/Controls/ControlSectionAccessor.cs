/*
 * Presents one named section of a control as a Content property that reads and writes through the
 * supplied delegates, so the accessor holds no value of its own.
 */
using System;

namespace FenraNix.UI.Controls
{
    public class ControlSectionAccessor
    {
        private readonly Func<object> _getter;
        private readonly Action<object> _setter;

        public string Name { get; }

        public object Content
        {
            get => _getter.Invoke();
            set => _setter.Invoke(value);
        }

        /// <summary>
        /// All three arguments are required; a null one throws ArgumentNullException.
        /// </summary>
        public ControlSectionAccessor(string name, Func<object> getter, Action<object> setter)
        {
            _getter = getter ?? throw new ArgumentNullException(nameof(getter));
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }
    }
}
