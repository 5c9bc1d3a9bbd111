/*
 * Keeps per-field display rules for a form model and checks that required values are present.
 * Derived classes use the protected Set to register a setting factory for each field key. The
 * indexer calls that factory on every lookup, so a setting reflects the model at the time of the
 * call. The query methods read the resulting EFieldState array. The ValidateIsObligatory overloads
 * turn missing required values into errors, either in an IModelStateBuilder with names from UI
 * descriptors or in a ValidationErrorsCollection with names from the optional provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ELMEVEX.Data;
using ELMEVEX.Utils;

namespace TalteZa.Data.Helpers
{
    /// <summary>
    /// IsVisible treats a field as visible when its states hold Obligatory, Visible or Focus; Hide
    /// is not checked, so a field is hidden simply by lacking all three.
    /// </summary>
    public enum EFieldState
    {
        Visible,
        Obligatory,
        Hide,
        Readonly,
        /// <summary>Shown and editable (the Allaren helpers' state of a field the user fills in).</summary>
        Focus
    }

    public class FieldStatesHelper
    {
        /// <summary>
        /// Guards m_dictionary in both the indexer and Set, and the factory of a lookup also runs
        /// while it is held.
        /// </summary>
        private readonly object m_locker = new object();

        /// <summary>
        /// Optional; when it is null or returns null, the tuple-based messages fall back to the
        /// member name.
        /// </summary>
        private Func<string, string> m_displayNameProvider;

        /// <summary>
        /// Stored for derived classes; the reflection overload validates the model passed to it,
        /// not this one.
        /// </summary>
        protected object m_model;

        /// <summary>
        /// Maps a field key to its setting factory; keys are compared with the key's Equals, so
        /// enum values and strings both work.
        /// </summary>
        private IDictionary<object, Func<FieldSetting>> m_dictionary;

        public FieldStatesHelper(object model, Func<string, string> displayNameProvider = null)
        {
            m_model = model;
            m_dictionary = new Dictionary<object, Func<FieldSetting>>();
            m_displayNameProvider = displayNameProvider;
        }

        /// <summary>
        /// Runs the factory inside the lock, so lookups from other threads wait until it returns.
        /// </summary>
        protected FieldSetting this[object field]
        {
            get
            {
                lock (m_locker)
                {
                    Func<FieldSetting> getter;
                    if (m_dictionary.TryGetValue(field, out getter) && getter != null)
                    {
                        return getter();
                    }

                    // A key with no entry or a null factory ends here, from each query method and
                    // from validation of any listed field.
                    throw new Exception(string.Format("Nie znaleziono ustawień dla pola {0}", field));
                }
            }
        }

        public bool IsVisible(object field)
        {
            var t = this[field];
            // Example: states { Focus } give true, while states { Readonly } give false.
            return (t.States.Contains(EFieldState.Obligatory)) || (t.States.Contains(EFieldState.Visible)) || t.States.Contains(EFieldState.Focus);
        }

        public bool IsObligatory(object field)
        {
            return this[field].States.Contains(EFieldState.Obligatory);
        }

        public bool IsReadonly(object field)
        {
            return this[field].States.Contains(EFieldState.Readonly);
        }

        /// <summary>
        /// Null when the setting came from the params constructor, which leaves Display unset.
        /// </summary>
        public string DisplayName(object field)
        {
            return this[field].Display;
        }

        /// <summary>
        /// Any field that is not obligatory passes. For an obligatory field, null fails, and a
        /// string fails when it is empty or whitespace; other values such as 0 pass.
        /// </summary>
        public bool ValidateIsObligatory(object field, object value)
        {
            if (IsObligatory(field))
            {
                if (value == null)
                {
                    return false;
                }

                if (value is string s && string.IsNullOrWhiteSpace(s))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads, by reflection, the properties of model whose names appear as Item2 in fields,
        /// checks each against its key Item1, and adds errors keyed by the property name.
        /// </summary>
        public void ValidateIsObligatory(
            object model,
            IEnumerable<Tuple<object, string>> fields,
            IModelStateBuilder modelState,
            bool stopOnFirstInvalid = true)
        {
            Guard.ArgumentNotNull(modelState, nameof(modelState));

            // Properties are checked in reflection order, not in the order of fields, so with
            // stopOnFirstInvalid the error reported is the first failing property in that order.
            var propsForValidation = model.GetType().GetRuntimeProperties()
                .Where(p => fields.Select(x => x.Item2).Contains(p.Name));

            // ToDictionary throws ArgumentException when two tuples share a property name.
            var fieldsDictionary = fields.ToDictionary(x => x.Item2, x => x.Item1);
            foreach (var item in propsForValidation)
            {
                if (fieldsDictionary.TryGetValue(item.Name, out var field))
                {
                    var value = item.GetValue(model);
                    if (!ValidateIsObligatory(field, value))
                    {
                        // The display name comes from the UI member descriptor and falls back to
                        // the property name; m_displayNameProvider is not used on this path.
                        var displayName = FenraNix.UI.ComponentModel.UIMemberDisplayDescriptorProvider.GetDescriptor(item).DisplayName
                            ?? item.Name;
                        modelState.AddError(item.Name, $"Pole {displayName} jest wymagane");
                        if (stopOnFirstInvalid)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The error key is memberName, and the message uses the name from m_displayNameProvider or
        /// else memberName. Returns false after adding the error.
        /// </summary>
        public bool ValidateIsObligatory(object field, object value, string memberName, ValidationErrorsCollection modelState)
        {
            Guard.ArgumentNotNull(field, nameof(field));
            Guard.ArgumentNotNullOrEmpty(memberName, nameof(memberName));
            if (!ValidateIsObligatory(field, value))
            {
                var displayName = m_displayNameProvider?.Invoke(memberName);
                modelState.AddError(memberName, $"Pole {displayName ?? memberName} jest wymagane");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each tuple holds the field key, the value and the member name. With stopOnFirstInvalid
        /// false every failure is added, but a repeated member name keeps only its last message
        /// because AddError overwrites by key.
        /// </summary>
        public void ValidateIsObligatory(
           IEnumerable<Tuple<object, object, string>> fields,
           ValidationErrorsCollection modelState,
           bool stopOnFirstInvalid = true)
        {
            Guard.ArgumentNotNullOrEmpty(fields, nameof(fields));
            Guard.ArgumentNotNull(modelState, nameof(modelState));

            foreach (var item in fields)
            {
                if (!ValidateIsObligatory(item.Item1, item.Item2, item.Item3, modelState) && stopOnFirstInvalid)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Replaces any earlier factory for the same key, under the same lock as lookups.
        /// </summary>
        protected void Set(object field, Func<FieldSetting> setting)
        {
            lock (m_locker)
            {
                m_dictionary[field] = setting;
            }
        }

        /// <summary>
        /// States lists the field's EFieldState values and Display holds its label.
        /// </summary>
        protected class FieldSetting
        {
            public FieldSetting(params EFieldState[] states)
            {
                States = states;
            }

            /// <summary>
            /// Calls func once at construction and copies its States and Display, so this object
            /// does not follow later model changes.
            /// </summary>
            public FieldSetting(Func<FieldSetting> func)
            {
                var retVal = func();
                States = retVal.States;
                Display = retVal.Display;
            }

            public EFieldState[] States { get; set; }

            public string Display { get; set; }
        }
    }
}
