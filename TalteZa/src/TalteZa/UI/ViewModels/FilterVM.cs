/*
 * Holds a list filter model of type T, stored per name and per mode. The key is the name plus
 * Online or Offline, so each mode keeps its own copy. Model is loaded lazily from the setting
 * repository on first read. It falls back to a new model when the stored value is missing or
 * loading fails. Save writes it back only while AllowSafe is true. ChangeFilter from a dictionary
 * builds a model from text values and switches AllowSafe off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ELMEVEX;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.ViewModels
{
    [UINavigationMenu(nameof(Clear))]
    [UIController]
    public class FilterVM<T> : TalteZaVM, IFilterVM where T : class, IFilter, new()
    {
        #region Fields

        private string m_filterKey;
        private string m_filterName;

        #endregion

        #region Properties
        private T _model;
        public T Model
        {
            get
            {
                try
                {
                    if (_model == null)
                    {
                        // Loads only while _model is null; a null stored value also leads to
                        // CreateModel.
                        _model = UnitOfWork.Instance.SettingRepository.GetValue<T>(m_filterKey) ?? CreateModel();
                    }
                }
                catch (Exception e)
                {
                    // A failed load is reported, not rethrown, so the caller still gets a usable
                    // default model.
                    _model = CreateModel();
                    VendoUIManager.TryShowException(this, new Exception("Błąd podczas wczytywania filtrów. " + e.Message, e));
                }
                return _model;
            }
            private set { _model = value; }
        }
        /// <summary>
        /// Null or a filter of another type throws InvalidOperationException, because filter as T
        /// is null in both cases.
        /// </summary>
        void IFilterVM.ChangeFilter(IFilter filter) => Model = filter as T ?? throw new InvalidOperationException();

        IFilter IFilterVM.Filter
        {
            get { return Model; }
        }

        /// <summary>
        /// Gates Save; AutoSave is its public alias.
        /// </summary>
        internal bool AllowSafe { get; set; } = true;

        public bool AutoSave
        {
            get => AllowSafe;
            set => AllowSafe = value;
        }

        public string FilterName => m_filterName;
        public string FilterKey => m_filterKey;
        #endregion

        #region Ctor
        public FilterVM(string filterName)
        {
            m_filterName = filterName;
            // IsOnline is read here once; for example "Orders" while online gives the key
            // "OrdersOnline".
            m_filterKey = filterName + (AppContext.IsOnline ? "Online" : "Offline");
        }
        #endregion

        #region Methods

        [UIBrowsable(false)]
        public void Save()
        {
            if (AllowSafe)
            {
                UnitOfWork.Instance.SettingRepository.SetValue(m_filterKey, Model);
            }
        }

        [UIAction(Behavior = UIActionBehavior.SaveView)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clear))]
        public void Clear()
        {
            ClearCore();
        }

        /// <summary>
        /// Does nothing by default; subclasses reset their model here.
        /// </summary>
        protected virtual void ClearCore() { }

        public void ChangeFilterName(string name)
        {
            m_filterName = name;
            // The loaded model is kept, so the next Save writes the current filter under the new
            // key.
            m_filterKey = m_filterName + (AppContext.IsOnline ? "Online" : "Offline");
        }

        protected virtual T CreateModel() { return new T(); }

        public override string ToString()
        {
            return Resources.Names.Filter;        
        }
        #endregion

        public void ChangeFilter(IDictionary<string, string> values)
        {
            T filter = CreateModel();
            // Stays false after this call, so a filter built from values is not persisted by Save.
            AllowSafe = false;
            // Only properties with a setter are filled; values uses its own comparer to match
            // property names. Properties without an entry keep the values from CreateModel.
            foreach (var propertyInfo in typeof(T).GetProperties().Where(x => x.SetMethod != null))
            {
                if (values.TryGetValue(propertyInfo.Name, out var value))
                {
                    var convertedValue = DataHelper.TryChangeTypeDefault(value, propertyInfo.PropertyType);
                    propertyInfo.SetValue(filter, convertedValue);
                }
            }
            Model = filter;
        }
    }
}
