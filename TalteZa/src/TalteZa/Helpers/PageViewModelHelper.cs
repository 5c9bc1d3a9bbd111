/*
 * Finds tab and list properties on page view models by reflection, caching each type's public
 * properties in a shared static dictionary. The active tab is the property named by a
 * UIGroupAttribute's ActiveGroupProperty and is read and written as a string. The active list is
 * the ListVM property whose name matches that tab name with Group removed. A tab's availability
 * comes from a bool property named by convention.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.ComponentModel;
using System.Collections.Concurrent;
using System.Reflection;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Helpers {
    public static class PageViewModelHelper {
        private static IDictionary<Type, DataContainerModel> s_propertiesCache = new ConcurrentDictionary<Type, DataContainerModel>();


        /// <returns>null, gdy właściwość nie zostaje odnaleziona</returns>
        public static string GetActiveTab(object vm) {
            // Returns null when the type has no active-tab property or its value is not a string;
            // a null vm throws from GetType.
            return GetPropertiesForType(vm.GetType())?.ActiveTabProperty?.GetValue(vm) as string;
        }

        public static ListVM GetActiveList(VendoPageVM vm) {
            DataContainerModel dataContainer = GetPropertiesForType(vm.GetType());
            // Takes the first ListVM-typed property in the order GetProperties returned it and
            // ignores any active tab.
            PropertyInfo listProperty = dataContainer?.Properties.FirstOrDefault(x => typeof(ListVM).IsAssignableFrom(x.PropertyType));

            return listProperty?.GetValue(vm) as ListVM;
        }

        public static ListVM GetActiveList<T>(VendoPageWithTabsVM<T> vm) where T : struct {
            string activeTab = GetActiveTab(vm);
            if (string.IsNullOrEmpty(activeTab))
                return null;

            DataContainerModel dataContainer = GetPropertiesForType(vm.GetType());
            // Removes every occurrence of Group from the tab name, so a tab value of GroupOrders
            // selects a ListVM property named Orders.
            PropertyInfo listProperty = dataContainer?.Properties.FirstOrDefault(x => typeof(ListVM).IsAssignableFrom(x.PropertyType) && x.Name == activeTab.Replace("Group", ""));

            return listProperty?.GetValue(vm) as ListVM;
        }

        public static bool IsTabAvailable<T>(TreeRelationModel vm, T tab) where T : struct {
            // Builds the name Group + tab + CanRead, so tab Orders gives GroupOrdersCanRead; a
            // type with no such bool property counts the tab as available.
            PropertyInfo isAvailableProperty = GetPropertiesForType(vm.GetType()).Properties.FirstOrDefault(x => x.PropertyType == typeof(bool) && x.Name == "Group" + tab.ToString() + "CanRead");
            if (isAvailableProperty == null)
                return true;

            return (bool)isAvailableProperty.GetValue(vm);
        }

        public static bool TrySetActiveTab(TreeRelationModel vm, string activeTabName) {
            try {
                SetActiveTab(vm, activeTabName);
                return true;
            } catch (Exception) {
                // Any failure, including the InvalidOperationException from SetActiveTab or an
                // error from SetValue, becomes false.
                return false;
            }
        }

        public static void SetActiveTab(TreeRelationModel vm, string activeTabName) {
            PropertyInfo activeTabProperty = GetPropertiesForType(vm.GetType())?.ActiveTabProperty;
            if (activeTabProperty == null)
                throw new InvalidOperationException();

            // SetValue throws when the property cannot take a string or has no setter.
            activeTabProperty.SetValue(vm, activeTabName);
        }

        private static DataContainerModel GetPropertiesForType(Type viewModelType) {
            if (!s_propertiesCache.TryGetValue(viewModelType, out DataContainerModel container))
                s_propertiesCache[viewModelType] = container = new DataContainerModel {
                    Properties = viewModelType.GetProperties().Select(p => p).ToList()
                };
			
            return container;
        }

        private class DataContainerModel {
            private PropertyInfo _activeTabProperty = null;

            public IList<PropertyInfo> Properties { get; set; }

            public PropertyInfo ActiveTabProperty {
                get {
                    if (_activeTabProperty == null) {
                        // Looks for the first property with a UIGroupAttribute whose
                        // ActiveGroupProperty is not empty, then resolves the property that
                        // attribute names. A found result is kept in _activeTabProperty; a miss
                        // stays null, so the search runs again on every read.
                        PropertyInfo property = Properties?.FirstOrDefault(x => x.GetCustomAttributes(typeof(UIGroupAttribute), false).Cast<UIGroupAttribute>().Any(p => !string.IsNullOrEmpty(p.ActiveGroupProperty)));
                        UIGroupAttribute uiGroupAttribute = property?.GetCustomAttribute<UIGroupAttribute>();
                        if (uiGroupAttribute != null)
                            _activeTabProperty = Properties?.FirstOrDefault(x => x.Name == uiGroupAttribute.ActiveGroupProperty);
                    }

                    return _activeTabProperty;
                }
            }
        }
    }
}
