/*
 * Keeps one content control and one child section per non-null item of WorkspacesSource in an
 * absolute layout, each filling the layout, and makes only the active one visible. Rebuild
 * compares the source with _workspaces. Removed items lose their container and section, new items
 * get both, and kept items are left untouched. ActiveWorkspace then falls back to the first item
 * when it is unset or gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenraNix.UI.Controls.Layouts;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// Several workspaces in one place: each item of WorkspacesSource is a view (a child section) and only the active one is visible.
    /// </summary>
    internal class BindingMultiWorkspaceControl : IVisualControl, IControlWithDynamicSections, IControlWithCleanupBindings
    {
        /// <summary>
        /// The dictionary is keyed by item and uses the item's Equals and GetHashCode, whereas
        /// visibility compares keys by reference.
        /// </summary>
        private readonly Dictionary<object, (IContentControl Container, object Section)> _workspaces = new Dictionary<object, (IContentControl, object)>();
        private IEnumerable _workspacesSource;
        private object _activeWorkspace;
        private MemberDelegateCache _workspaceIdMember;

        public event EventHandler ActiveWorkspaceChanged;

        private IAbsoluteLayoutControl Layout { get; }

        public IControlVisualController VisualController => Layout.VisualController;
        public string SectionRootId { get; set; }
        public ISectionController SectionController { get; set; }

        public string WorkspaceIdMember
        {
            get => _workspaceIdMember.MemberName;
            set => _workspaceIdMember = new MemberDelegateCache(value);
        }
        public IEnumerable WorkspacesSource
        {
            get => _workspacesSource;
            set
            {
                if (BindingSourceHelper.SetSource(ref _workspacesSource, value, OnWorkspacesChanged))
                    Rebuild();
            }
        }
        public object ActiveWorkspace
        {
            get => _activeWorkspace;
            set
            {
                if (ReferenceEquals(_activeWorkspace, value))
                    return;

                _activeWorkspace = value;
                RefreshVisibility();
                ActiveWorkspaceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public BindingMultiWorkspaceControl(IAbsoluteLayoutControl layout)
        {
            Layout = layout ?? throw new ArgumentNullException(nameof(layout));
        }

        private void OnWorkspacesChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            // Null items are skipped, and a null source gives an empty list, which removes every
            // workspace.
            var items = _workspacesSource?.Cast<object>().Where(x => x != null).ToList() ?? new List<object>();

            // Taking a snapshot with ToList allows the dictionary to be modified inside the loop.
            foreach (var removed in _workspaces.Keys.Where(x => !items.Contains(x)).ToList())
            {
                var (container, section) = _workspaces[removed];
                _workspaces.Remove(removed);
                Layout.Children.Remove(container);
                SectionController?.UnregisterSection(section);
            }

            // Without a SectionController no workspace is created, although removals above still
            // take place.
            if (SectionController != null)
            {
                var factory = Layout.VisualController.Platform.ControlFactory;
                foreach (var item in items.Where(x => !_workspaces.ContainsKey(x)))
                {
                    var container = factory.CreateContentControl();
                    // Fill alignment is set only when the container's visual controller supports
                    // layout.
                    if (container.VisualController is IControlLayoutController layout)
                        layout.Alignment = ControlLayoutAlignment.Fill;

                    // The section id comes from WorkspaceIdMember, or is null when that member is
                    // unset.
                    var id = _workspaceIdMember.IsEmpty ? null : _workspaceIdMember[item]?.ToString();
                    var section = SectionController.RegisterSection(SectionRootId, container, id, item);
                    _workspaces[item] = (container, section);
                    Layout.Children.Add(container);
                }
            }

            // With [A, B], B active and B then removed, ActiveWorkspace becomes A, which raises
            // ActiveWorkspaceChanged and refreshes visibility. An empty list sets it to null.
            // Otherwise only visibility is refreshed, which hides newly added containers.
            if (_activeWorkspace == null || !_workspaces.ContainsKey(_activeWorkspace))
                ActiveWorkspace = items.FirstOrDefault();
            else
                RefreshVisibility();
        }
        private void RefreshVisibility()
        {
            foreach (var pair in _workspaces)
                pair.Value.Container.VisualController.IsVisible = ReferenceEquals(pair.Key, _activeWorkspace);
        }

        void IControlWithCleanupBindings.CleanupBindings()
        {
            // Detaches from the source only; the existing workspaces and their sections remain.
            BindingSourceHelper.SetSource(ref _workspacesSource, null, OnWorkspacesChanged);
        }
    }
}
