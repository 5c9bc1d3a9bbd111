/*
 * Holds the values of one design view model instance and resolves them lazily through each
 * property definition's getter. Each property has a slot with its current value and its last
 * settled value. Source-backed slots are emptied once any setter has run or the context's
 * DataVersion has changed, and while an async getter is still running, readers get the last value.
 * A separate named cache is dropped whenever DataVersion changes, and override values are mirrored
 * into the context's dictionary. After a getter throws while OnException is set, every later read
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class DesignViewModelData : IDesignViewModelData
    {
        /// <summary>
        /// A Current of null means "not computed yet", and DBNull.Value marks a computed null. Last
        /// keeps the previous non-task value so it can be shown while a recomputation is pending.
        /// </summary>
        private struct ValueContainer
        {
            public object Last;
            public object Current;
        }


        private readonly ValueContainer[] _values;
        /// <summary>
        /// Starts true so the first read runs the reset pass and records the current DataVersion.
        /// </summary>
        private bool _recalculateValuesPending = true;
        private int _valuesForModelVersion;

        private Dictionary<string, object> _cache;
        private int _cacheForModelVersion;

        private bool _hasError;


        public DesignViewModelDataContext Context { get; }

        public object Model => Context.Model;
        public object ModelContext => Context.ModelContext;


        internal Action<DesignViewModelPropertyDefinition, Exception> OnException { get; set; }
        internal Task PendingGetterTask { get; set; }


        internal DesignViewModelData(DesignViewModelDataContext context)
        {
            Context = context;
            _values = new ValueContainer[Context.ViewDefinition.Properties.Count];
        }


        internal async Task PrepareAsync()
        {
            for (var i = 0;i < Context.ViewDefinition.Properties.Count; i++)
            {
                var property = Context.ViewDefinition.Properties[i];

                // A property is skipped only when it has no derivatives and its CanReadProperty
                // comes earlier in the list, so that property has already been loaded, and that
                // reader reads as false.
                if (property.Derivatives is null && 
                    property.CanReadProperty is {} canReadProperty &&
                    canReadProperty.Index < i &&
                    Equals(GetValueCore(canReadProperty, false), false)) // Skip deep - reader is false eg. live-query
                    continue;

                // With allowTaskResult, an unfinished getter task is returned as-is and awaited
                // here. The slot then holds a completed task, which the next read unwraps.
                var value = GetValueCore(property, true);
                if (value is Task task)
                    await task.ConfigureAwait(false);
            }
        }

        public T GetTypedValue<T>(string propertyName)
        {
            var value = GetValue(propertyName);
            // A null becomes default(T), and a value that is already a T is returned as-is. Any
            // other value goes through TryChangeTypeDefault, with default(T) as its fallback.
            return value is null ? default(T) : value is T typedValue ? typedValue : value.TryChangeTypeDefault(default(T));
        }

        public object GetValue(string propertyName)
        {
            var property = Context.GetProperty(propertyName);
            return GetValue(property);
        }

        public void SetValue(string propertyName, object value)
        {
            var property = Context.GetProperty(propertyName);
            SetValue(property, value);
        }


        internal object GetValue(DesignViewModelPropertyDefinition property)
            => GetValueCore(property, false);

        private object GetValueCore(DesignViewModelPropertyDefinition property, bool allowTaskResult)
        {
            // Runs the reset pass first, so a read after a setter call or a DataVersion change
            // calls the getter again.
            TryClearVersionCache();

            // _hasError is never cleared in this class, so once it is set the instance stays
            // blank.
            if (_hasError)
                return null;

            // Get value
            ref var valueContainer = ref _values[property.Index];
            var value = valueContainer.Current;

            // From provider
            if (value is null)
            {
                try
                {
                    // Invoke getter
                    value = property.Getter(this);
                    // A null result is stored as DBNull so the getter is not called again until
                    // the next reset.
                    valueContainer.Current = value ?? DBNull.Value;
                }
                catch (Exception exception) when (OnException != null)
                {
                    // Reached only when OnException is set. Without a handler the exception
                    // propagates and the slot stays empty.
                    _hasError = true;

                    value = DBNull.Value;
                    valueContainer.Current = value;

                    OnException(property, exception);
                }
            }

            // Non-task values, whether cached or fresh, are copied to the context dictionary under
            // OverrideDictionaryKey on every read. Results unwrapped from a completed task are not
            // copied.
            if (value is Task valueTask)
            {
                // Syncronous result
                if (valueTask.IsCompleted)
                {
                    // Get result
                    value = valueTask.TryGetObjectResultUnsafe();
                    valueContainer.Current = value;
                }
                else if (!allowTaskResult)
                {
                    // Merges every unfinished getter task into one awaitable. A PendingGetterTask
                    // that has already finished is replaced rather than combined.
                    PendingGetterTask = PendingGetterTask?.IsCompleted == false
                        ? Task.WhenAll(PendingGetterTask, valueTask)
                        : valueTask;

                    // While the task runs, the caller gets the last settled value. A stored DBNull
                    // or a stale task both come back as null.
                    return valueContainer.Last switch
                    {
                        DBNull _ => null,
                        Task _ => null,
                        _ => valueContainer.Last
                    };
                }
            }
            else if (property.OverrideDictionaryKey.HasContent())
                SetDictionaryValue(property.OverrideDictionaryKey, value);

            // Return value
            return value is DBNull ? null : value;
        }

        /// <summary>
        /// Calls the definition's setter and mirrors the value under OverrideDictionaryKey. It then
        /// flags all source-backed slots so the next read recomputes them.
        /// </summary>
        internal void SetValue(DesignViewModelPropertyDefinition property, object value)
        {
            // Invoke setter
            property.Setter(this, value);

            if (property.OverrideDictionaryKey.HasContent())
                SetDictionaryValue(property.OverrideDictionaryKey, value);
                
            // Mark to recalulate
            _recalculateValuesPending = true;
        }

        /// <summary>
        /// Slots of properties without a source are skipped by the reset pass, so values written
        /// here survive setters and DataVersion changes.
        /// </summary>
        internal object GetNoneSourceProperty(DesignViewModelPropertyDefinition property) => _values[property.Index].Current;
        internal void SetNonSourceProperty(DesignViewModelPropertyDefinition property, object value) => _values[property.Index].Current = value;


        // Cache

        public object GetCacheValue(string name, object defaultValue = null)
        {
            // Any DataVersion change since the last access discards the whole cache before the
            // lookup.
            TryClearCache();
            return _cache != null && _cache.TryGetValue(name, out var value) ? value : defaultValue;
        }

        public void SetCacheValue(string name, object value)
        {
            TryClearCache();

            // Storing null removes the entry instead of keeping a null.
            if (value is null)
                _cache?.Remove(name);
            else
            {
                if (_cache == null)
                    _cache = new Dictionary<string, object>();

                _cache[name] = value;
            }
        }


        // Dictionary

        public object GetDictionaryValue(string name, object defaultValue = null)
        {
            var dict = Context.Dictionary;
            return dict.TryGetValue(name, out var value) ? value : defaultValue;
        }

        public void SetDictionaryValue(string name, object value)
        {
            var dict = Context.Dictionary;

            if (value is null)
                dict.Remove(name);
            else
                dict[name] = value;
        }


        // Reset

        private void TryClearVersionCache()
        {
            if (_recalculateValuesPending || Context.DataVersion != _valuesForModelVersion)
            {
                _recalculateValuesPending = false;
                _valuesForModelVersion = Context.DataVersion;

                foreach (var property in Context.ViewDefinition.Properties)
                {
                    if (DesignViewModelPropertySource.IsNone(property.Source))
                        continue;
                        
                    ref var valueContainer = ref _values[property.Index];
                    // Example: Current 7 with Last 3 leaves Last 7. Current as a running task, or
                    // null, with Last 3 keeps Last at 3.
                    valueContainer.Last = (valueContainer.Current is Task ? null : valueContainer.Current) ?? valueContainer.Last;
                    valueContainer.Current = null;
                }
            }
        }

        private void TryClearCache()
        {
            if (Context.DataVersion != _cacheForModelVersion)
            {
                _cacheForModelVersion = Context.DataVersion;
                _cache = null;
            }
        }
    }
}
