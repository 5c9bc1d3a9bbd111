/*
 * Drives a list control as a tree browser: the list always shows the children of the current
 * parent item, and a click either descends into the item or reports it as a leaf. Children come
 * from nested child collections in recursive mode or from filtering a flat list by parent key in
 * list mode, and one of the two Use methods has to be called before an enumerable DataSource is
 * set. Setting DataSource returns to the top level; setting ParentItem reloads the list and raises
 * PropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Lists;
using FenraNix.Utils;

namespace FenraNix.UI.Design.ViewModels.Collections
{
    /// <summary>
    /// Shows a tree in a list control one level at a time: the list holds the children of ParentItem; clicking an item with
    /// children opens it, clicking a leaf raises ItemEnter. The tree is given as nested children (ChildNodesMember) or as a
    /// flat list of items with keys and parent keys.
    /// </summary>
    internal class TreeViewModel : INotifyPropertyChanged
    {
        private readonly IListBaseControl _control;
        private object _dataSource;
        private object _parentItem;

        private bool _recursive;
        private bool _skipRootDataSource;
        private MemberDelegateCache _keyMember;
        private MemberDelegateCache _parentMember;
        private MemberDelegateCache _childNodesMember;
        private MemberDelegateCache _isLeafMember;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<UIItemEventArgs> ItemEnter;

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                // Returns to the top level without raising PropertyChanged for ParentItem.
                _parentItem = null;
                Refresh();
            }
        }
        public object ParentItem
        {
            get => _parentItem;
            set
            {
                // Setting an equal item skips both the reload and the notification.
                if (Equals(_parentItem, value))
                    return;

                _parentItem = value;
                Refresh();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ParentItem)));
            }
        }

        public TreeViewModel(IListBaseControl control)
        {
            _control = control ?? throw new ArgumentNullException(nameof(control));
            _control.ItemClick += OnItemClick;
        }

        public void UseDataSourceAsRecursive(string parentMember, string childNodesMember, bool skipRootDataSource, string isLeafMember)
        {
            _recursive = true;
            _parentMember = new MemberDelegateCache(parentMember);
            _childNodesMember = new MemberDelegateCache(childNodesMember);
            _skipRootDataSource = skipRootDataSource;
            _isLeafMember = new MemberDelegateCache(isLeafMember);
        }
        public void UseDataSourceAsList(string keyMember, string parentMember, string isLeafMember)
        {
            _recursive = false;
            _keyMember = new MemberDelegateCache(keyMember);
            _parentMember = new MemberDelegateCache(parentMember);
            _isLeafMember = new MemberDelegateCache(isLeafMember);
        }

        private IList<object> GetChildren(object parent)
        {
            if (!(_dataSource is IEnumerable source))
                return Array.Empty<object>();

            if (_recursive)
            {
                if (parent == null)
                {
                    var roots = source.Cast<object>().ToList();
                    // With one root and skipping enabled, the root's children form the top level,
                    // e.g. a single root with three children lists those three.
                    if (_skipRootDataSource && roots.Count == 1)
                        return GetChildren(roots[0]);
                    return roots;
                }
                // A null or non-enumerable child member yields an empty list, which makes the item
                // a leaf.
                return (_childNodesMember[parent] as IEnumerable)?.Cast<object>().ToList() ?? (IList<object>)Array.Empty<object>();
            }

            // At the top level items whose parent value is null match; below it the parent's key
            // is used, or the parent object itself when the key member is empty.
            var parentKey = parent == null ? null : _keyMember.IsEmpty ? parent : _keyMember[parent];
            // Each level scans the whole flat list, and Equals compares boxed keys by value, e.g.
            // a parent key 5 matches a parent value of int 5.
            return source.Cast<object>().Where(x => Equals(_parentMember[x], parentKey)).ToList();
        }
        private bool IsLeaf(object item)
        {
            // A boolean from the leaf member decides; an empty member or a non-bool value falls
            // back to counting children, which builds the child list.
            if (!_isLeafMember.IsEmpty && _isLeafMember[item] is bool isLeaf)
                return isLeaf;
            return GetChildren(item).Count == 0;
        }

        private void Refresh()
        {
            _control.DataSource = GetChildren(_parentItem);
        }

        private void OnItemClick(object sender, UIItemEventArgs e)
        {
            if (e.Item == null)
                return;

            // Opening an item goes through ParentItem, so the list reloads and listeners are
            // notified.
            if (IsLeaf(e.Item))
                ItemEnter?.Invoke(this, e);
            else
                ParentItem = e.Item;
        }
    }
}
