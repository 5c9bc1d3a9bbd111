/*
 * Holds the filter model of a list view model (`_parentVM`) and lets the user save, clear or
 * approve it. `SetInitializationParameters` must run first, because `InitializeAsync` builds the
 * storage key from the filter name and reads the parent's select mode. `InitializeAsync` then
 * loads the saved model from the list filter repository, or creates a fresh one. The type
 * descriptor wraps the model's UI-annotated setters so that a changed value refreshes the parent
 * list. `IsActive` compares the current model with a freshly created one, property by property,
 * and that result drives the icon.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Common;
using Allaren.Data.Filters;
using Allaren.Data.Repositories;
using Allaren.Framework;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    [UIController]
    public partial class FilterVM<T> : TalteZaVM, IFilterVM, IInitializeAsync, IInitializeAsyncWithInitialParameters, ICustomTypeDescriptorProvider
        where T : class, IFilter, new()
    {
        #region Fields

        /// <summary>
        /// Set by `InitializeAsync` as the filter name plus the app mode, so online and offline
        /// filters are stored separately.
        /// </summary>
        private string m_filterKey;
        private string m_filterName;
        /// <summary>
        /// The list this filter belongs to: it is refreshed after changes, and its display mode and
        /// select mode decide how saving and loading behave.
        /// </summary>
        protected ListSchedulerBaseVM _parentVM;
        /// <summary>
        /// Built once on the first `GetTypeDescriptor` call and reused afterwards.
        /// </summary>
        private ITypeDescriptor _typeDescriptor;
        /// <summary>
        /// Static, so one cache exists per closed type `FilterVM&lt;T&gt;` and all its instances
        /// share it; it holds the public instance properties of `T`.
        /// </summary>
        private static IList<PropertyInfo> s_propertiesCache = null;
        private static object s_propertiesLocker = new object();

        #endregion

        #region Properties

        [UILayout(35, Order = 1000003), UIGroup]
        public virtual string GroupFilters => NetTranslationsHelper._TX("Filtry");
        private static IList<PropertyInfo> CachedModelProperties
        {
            get
            {
                // The outer null check skips the lock once the cache is filled, and `??=` inside
                // the lock makes sure a thread that lost the race keeps the first array.
                if (s_propertiesCache == null)
                    lock (s_propertiesLocker)
                        s_propertiesCache ??= typeof(T).GetProperties();

                return s_propertiesCache;
            }
        }
        /// <summary>
        /// Shows the filter icon in red while the filter differs from a fresh model.
        /// </summary>
        public object Icon => IsActive ? new UIIconWithColor(AwesomeIcons.Filter, AppColors.Red) : (object)AwesomeIcons.Filter;
        public bool ParametersInitializationDone { get; protected set; }

        public T Model { get; private set; }

        IFilter IFilterVM.Filter => Model;
        #endregion

        #region Events
        public event EventHandler FilterApproved;
        #endregion

        #region Constructors

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public FilterVM()
        {
        }

        public Task SetInitializationParameters(string filterName, ListSchedulerBaseVM parentVM)
        {
            // The parameters can be set only once; a second call throws.
            if (this.ParametersInitializationDone)
                throw new InvalidOperationException();

            VendoGuard.ArgumentNotNullOrEmpty(filterName, nameof(filterName));
            VendoGuard.ArgumentNotNull(parentVM, nameof(parentVM));

            this.m_filterName = filterName;
            this._parentVM = parentVM;

            this.ParametersInitializationDone = true;

            return Task.CompletedTask;
        }
        #endregion

        #region Button Actions

        [UIIcon(AwesomeIcons.CheckSquare)]
        [DisplayName("Ok")]
        public void Close()
        {
            FilterApproved?.Invoke(this, EventArgs.Empty);
        }

        [UIGroup(nameof(GroupFilters))]

        [UICommand(UICommandSection.GeneralCommands | UICommandSection.CommonCommands, UIKey.None, 103, IsForWindow = false)]
        [UIIcon(AwesomeIcons.Save)]
        [DisplayName("Zapisz")]
        public async Task<IUICommandResult> SaveButton()
        {
            await Save();
            // In panel mode the filter stays open and only confirms the save. In window mode it
            // raises `FilterApproved` and requests Ok so the window closes.
            if (_parentVM.FiltersDisplayMode == FiltersDisplayModes.Panel)
            {
                VendoUIManager.ShowMessage(this, DataStateType.Information, NetTranslationsHelper._TX("Zapisano filtry"));
                return null;
            }
            else
            {
                FilterApproved?.Invoke(this, EventArgs.Empty);
                return UICommand.RequestOk();
            }
        }
        public IUICommandStatus CanSaveButton()
        {
            // Saving is disabled while the parent list is in select mode, the same mode in which
            // `InitializeAsync` skips the saved filter.
            return UICommandStatus.CreateAbsolute(!_parentVM.IsSelectMode);
        }

        [UICommand(UICommandSection.GeneralCommands | UICommandSection.CommonCommands, UIKey.None, 119, IsForWindow = true)]
        [UIIcon(AwesomeIcons.Save)]
        [DisplayName("Zapisz")]
        public Task<IUICommandResult> SaveButton2() { return SaveButton(); }
        public IUICommandStatus CanSaveButton2() { return CanSaveButton(); }
        #endregion

        [DisplayName("Wyczyść")]
        [UICommand(UICommandSection.CommonCommands | UICommandSection.Repetitional, UIKey.None, 125, IsForWindow = true)]
        [UIIcon(typeof(AppIcons), "Clear")]
        public void Clear2()
        {
            Clear();
        }

        [UIGroup(nameof(GroupFilters))]
        [UICommand(130, IsForWindow = false)]
        [UIIcon(typeof(AppIcons), "Clear")]
        [DisplayName("Wyczyść")]
        public void Clear()
        {
            // Resets the model, then reloads the parent list with the empty filter; without a
            // parent only the reset happens.
            ClearCore();
            _parentVM?.Refresh();
        }

        protected virtual void ClearCore()
        {
            // A freshly created model is the "no filter" state that `IsActive` compares against,
            // so after a clear `IsActive` reports false.
            var model = CreateModel();
            ChangeFilter(model);
            FilterApproved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Overridable factory: it supplies the empty baseline for `IsActive`, the fallback when
        /// loading fails, and the base that `ChangeFilter` fills.
        /// </summary>
        protected virtual T CreateModel()
        {
            return new T();
        }

        public override string ToString()
        {
            return NetTranslationsHelper._TX("Filtr");
        }

        #region ICustomTypeDescriptorProvider

        public ITypeDescriptor GetTypeDescriptor()
        {
            if (_typeDescriptor != null)
                return _typeDescriptor;

            var builder = new TypeDescriptorBuilder(GetType());
            // The list is snapshotted with `ToList` because the loop adds to and removes from
            // `builder.Properties` as it goes.
            foreach (var pd in builder.Properties.ToList())
            {
                var originalPd = pd;

                var name = originalPd.Name;
                var type = originalPd.Type;

                var getter = originalPd.Getter;
                var setter = originalPd.Setter;

                if (setter != null)
                {
                    // Only settable properties that carry at least one `UIAttribute` get the
                    // refreshing setter; the others keep their plain setter.
                    var autoRefresh = (originalPd.Attributes?.OfType<UIAttribute>()?.Any())?.Equals(true) == true;

                    setter = autoRefresh == false ? setter : (x, y) =>
                    {
                        // Reads the old value first so that the parent refreshes only on a real
                        // change. For example, 5 → 5 gives no refresh, but null → null does
                        // refresh, because `null?.Equals` is not true.
                        var modelValue = originalPd.Getter(x);
                        originalPd.Setter(x, y);

                        if (modelValue?.Equals(y) != true)
                            _parentVM?.Refresh();
                    };
                }

                // Each original descriptor is swapped for a delegate descriptor with the same
                // name, type and attributes but the possibly wrapped setter.
                var p = DelegatePropertyDescriptor.Create(name, type, (Func<FilterVM<T>, object>)getter, (Action<FilterVM<T>, object>)setter, originalPd.Attributes);
                builder.Properties.Add(p);
                builder.Properties.Remove(originalPd);
            }

            // `??=` keeps a descriptor that was stored in the meantime instead of replacing it.
            return _typeDescriptor ??= builder.Create();
        }

        #endregion

        public async virtual Task InitializeAsync()
        {
            try
            {
                // For example, filter name "Orders" gives the key "OrdersOnline" in online mode
                // and "OrdersOffline" in offline mode.
                m_filterKey = m_filterName + (VendoAppContext.IsOnline ? "Online" : "Offline");
                // In select mode no saved filter is read and the list starts unfiltered; otherwise
                // a missing saved value (null) also falls back to a fresh model.
                var filter = _parentVM.IsSelectMode == false ? await VendoUnitOfWork.Instance.GetRepository<IListFilterRepository>().GetValue<T>(m_filterKey) : CreateModel();
                Model = filter ?? CreateModel();
            }
            catch (Exception ex)
            {
                // Any load failure leaves a fresh model and shows the error instead of rethrowing,
                // so `Model` is set after every call.
                Model = CreateModel();
                VendoUIManager.ShowException(this, new Exception(NetTranslationsHelper._TX("Błąd podczas wczytywania filtrów.") + " " + ex.Message, ex));
            }

        }
        /// <summary>
        /// Builds a new model from string values keyed by property name. Each settable property
        /// without `JsonIgnore` is taken from the dictionary; when its key is absent it is set to
        /// null, which gives the type default for value types.
        /// </summary>
        public void ChangeFilter(IDictionary<string, string> values)
        {
            var model = CreateModel();
            var properties = typeof(T).GetProperties().Where(x => x.SetMethod != null && !x.GetCustomAttributes<JsonIgnoreAttribute>().Any());
            foreach (var pi in properties)
            {
                if (values.TryGetValue(pi.Name, out var value))
                {
                    if (typeof(string) != pi.PropertyType && typeof(IEnumerable).IsAssignableFrom(pi.PropertyType))
                    {
                        // For example, `[1, 2,"3"]` loses its brackets and splits into "1", " 2"
                        // and "\"3\"", and each token is then trimmed and unquoted before parsing.
                        var tokens = value.Trim('[', ']').Split(',');
                        // The element type comes from a single generic argument (`List<int>` gives
                        // `int`), else from an array's element type, else it stays null.
                        var elementType = pi.PropertyType.GenericTypeArguments?.Length == 1 ? pi.PropertyType.GenericTypeArguments.ElementAtOrDefault(0) : (pi.PropertyType.IsArray ? pi.PropertyType.GetElementType() : null);
                        if (elementType != null)
                        {
                            if (pi.PropertyType.IsArray)
                            {
                                var newArray = Array.CreateInstance(elementType, tokens.Length);
                                for (int i = 0; i < tokens.Length; i++)
                                {
                                    newArray.SetValue(VendoDataHelper.TryParseCustomDefault(tokens[i]?.Trim()?.Trim('"'), elementType), i);
                                }

                                pi.SetValue(model, newArray);
                            }
                            else
                            {
                                // Non-array collections get a new `List<>` of the element type;
                                // for value types each token's fallback is that type's default,
                                // for example 0 for `int`.
                                var newList = Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType)) as IList;
                                foreach (string token in tokens)
                                {
                                    newList.Add(VendoDataHelper.TryParseCustomDefault(token?.Trim()?.Trim('"'), elementType, elementType.IsValueType ? Activator.CreateInstance(elementType) : default));
                                }

                                pi.SetValue(model, newList);

                            }
                        }
                        else
                        {
                            // With no element type known, the raw string tokens themselves are
                            // assigned.
                            pi.SetValue(model, tokens);
                        }

                    }
                    else
                    {
                        // Scalar properties are converted from the string, with `default` as the
                        // fallback.
                        pi.SetValue(model, DataHelper.TryChangeTypeDefault(value, pi.PropertyType, default));
                    }

                }
                else
                    pi.SetValue(model, null);
            }


            // The model is replaced in one step after it is fully built, not edited in place.
            Model = model;
        }

        #region IsActive

        [DisplayName("Aktywny")]
        public virtual bool IsActive => !PublicInstancePropertiesEqual(CreateModel(), Model);

        static bool PublicInstancePropertiesEqual(T self, T to, params string[] ignore)
        {
            // Both null count as equal; exactly one null counts as different.
            if (self is null || to is null)
                return self == to;

            var ignoreList = new List<string>(ignore);

            foreach (PropertyInfo pi in CachedModelProperties)
            {
                if (!ignoreList.Contains(pi.Name))
                {
                    var pih = PropertyInvokeHelper.GetOrCreate(pi);
                    var selfValue = pih.GetValue(self);
                    var toValue = pih.GetValue(to);
                    // Arrays and other non-string enumerables are compared element by element,
                    // while strings fall through to `Equals`.
                    if (pi.PropertyType.IsArray && pi.PropertyType != typeof(string))
                    {
                        if (CollectionHelper.SequenceEqual((selfValue as Array), (toValue as Array)) == false)
                            return false;
                    }
                    else if (typeof(IEnumerable).IsAssignableFrom(pi.PropertyType) && pi.PropertyType != typeof(string))
                    {
                        if (CollectionHelper.SequenceEqual((selfValue as IEnumerable)?.Cast<object>(), (toValue as IEnumerable)?.Cast<object>()) == false)
                            return false;
                    }
                    else if (selfValue != toValue)
                    {
                        if (selfValue is null || selfValue.Equals(toValue) == false)
                            return false;
                    }
                }
            }

            return true;
        }
        #endregion

    }
}
