/*
 * Data-type attribute that names an editor for a property or type, either as a Type or as a type
 * name resolved at construction, plus an optional member the editor binds to. Every constructor
 * ends in the Type-based one, which sets EditorType and EditorBindPropertyName; the name-based
 * path then also keeps the raw name. Subclasses can override CreateControl and the two binding
 * enumerators to supply a control and extra value or command bindings, described by the nested
 * CustomBinding and CustomCommandBinding classes.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;
    using System.Collections.Generic;
    using ELMEVEX.Utils;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Struct)]
    public class UIEditorAttribute : UIDataTypeAttribute
    {
        public UIEditorAttribute(string editorTypeName)
            : this(editorTypeName, null)
        {
        }

        /// <summary>
        /// A null name skips Type.GetType and gives a null EditorType; a name that does not resolve
        /// also gives null, but EditorTypeName still keeps the string.
        /// </summary>
        public UIEditorAttribute(string editorTypeName, string editorBindPropertyName)
            : this(editorTypeName == null ? null : Type.GetType(editorTypeName), editorBindPropertyName)
        {
            EditorTypeName = editorTypeName;
        }

        public UIEditorAttribute(Type editorType)
            : this(editorType, null)
        {
        }

        /// <summary>
        /// The Type-based constructors leave EditorTypeName null.
        /// </summary>
        public UIEditorAttribute(Type editorType, string editorBindPropertyName)
        {
            EditorType = editorType;
            EditorBindPropertyName = editorBindPropertyName;
        }

        public Type EditorType { get; }

        public string EditorTypeName { get; }

        /// <summary>
        /// Alias that reads EditorBindPropertyName.
        /// </summary>
        public string EditorValueProperty => EditorBindPropertyName;

        public string EditorBindPropertyName { get; private set; }

        public bool OneWayBinding { get; set; }

        /// <summary>
        /// Returns null here; overrides may build and return a control.
        /// </summary>
        public virtual object CreateControl() => null;

        /// <summary>
        /// Both binding enumerators yield nothing here, so only overrides add entries.
        /// </summary>
        protected internal virtual IEnumerable<CustomBinding> GetCustomBindings()
        {
            yield break;
        }

        protected internal virtual IEnumerable<CustomCommandBinding> GetCustomCommandsBindings()
        {
            yield break;
        }

        protected internal class CustomBinding
        {
            public CustomBinding(string controlMember, string modelMember, bool oneWayBinding)
            {
                // The control member must be non-empty, while the model member may be null.
                Guard.ArgumentNotNullOrEmpty(controlMember, nameof(controlMember));
                ControlMember = controlMember;
                ModelMember = modelMember;
                OneWayBinding = oneWayBinding;
            }

            public string ControlMember { get; }

            public string ModelMember { get; }

            public bool OneWayBinding { get; }
        }

        protected internal class CustomCommandBinding
        {
            public CustomCommandBinding(string controlEventName, string commandName)
            {
                // Both names must be non-empty, unlike the model member of a value binding.
                Guard.ArgumentNotNullOrEmpty(controlEventName, nameof(controlEventName));
                Guard.ArgumentNotNullOrEmpty(commandName, nameof(commandName));

                ControlEventName = controlEventName;
                CommandName = commandName;
            }

            public string ControlEventName { get; }

            public string CommandName { get; }
        }
    }
}
