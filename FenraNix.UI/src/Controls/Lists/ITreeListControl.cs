/*
 * Tree list contract with columns, display flags, sorting, custom insert and delete events, and
 * field-name strings for key, parent, child nodes and state image index.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Lists
{
    public interface ITreeListControl : IListBaseControl, IControlWithFocusedItem
    {
        event EventHandler CustomItemInsert;
        event EventHandler<UIItemEventArgs> CustomItemDelete;

        IList<IListColumn> Columns { get; }

        object StateImageList { get; set; }
        bool ShowBorder { get; set; }
        bool ShowIndicator { get; set; }
        /// <summary>
        /// IsVirtualMode has only a getter, unlike the other flags here.
        /// </summary>
        bool IsVirtualMode { get; }
        bool AutoExpand { get; set; }

        bool SkipRootDataSource { get; set; }
        string KeyFieldName { get; set; }
        string ParentFieldName { get; set; }
        string ChildNodesFieldName { get; set; }
        string StateImageIndexFieldName { get; set; }

        bool AllowSorting { get; set; }

        void ExpandToLevel(int level);
    }
}
