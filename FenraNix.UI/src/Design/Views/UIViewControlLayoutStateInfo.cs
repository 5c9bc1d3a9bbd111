/*
 * Describes how a control's layout state is keyed: a fixed key, a key property, an optional prefix
 * flag and a default suffix. It also caches the resolved key, the loaded layout and the state
 * container, with two ways to drop those caches.
 */
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Views
{
    public sealed class UIViewControlLayoutStateInfo
    {
        // Properties

        public bool UseLayoutStateKeyPrefix { get; set; }
        public string LayoutStateKey { get; set; }
        public IPropertyDescriptor LayoutStateKeyProperty { get; set; }
        public string DefaultLayoutStateKeySuffix { get; set; }

        // Cache

        internal bool IsConstKey { get; set; }
        internal string ConstKeyCache { get; set; }
        internal string LoadedLayoutStateKeyCache { get; set; }
        internal object LoadedLayoutCache { get; set; }
        internal IStateContainer LoadedStateContainerCache { get; set; }

        /// <summary>
        /// Resets every cache, including the constant-key result, so nothing resolved earlier
        /// survives.
        /// </summary>
        internal void ClearCache()
        {
            IsConstKey = false;
            ConstKeyCache = null;
            LoadedStateContainerCache = null;
            LoadedLayoutStateKeyCache = null;
            LoadedLayoutCache = null;
        }

        /// <summary>
        /// Keeps the constant-key cache. Passing false also keeps the loaded layout, so only the
        /// container and its loaded key are dropped.
        /// </summary>
        internal void ClearContainerCache(bool clearLayout = true)
        {
            LoadedStateContainerCache = null;
            LoadedLayoutStateKeyCache = null;
            if (clearLayout)
                LoadedLayoutCache = null;
        }
    }
}
