using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Utils;

namespace FenraNix.UI.ViewModels
{
    /// <summary>
    /// Browses an object (an exception, a view context): its members as a tree.
    /// </summary>
    internal class ObjectBrowserViewModel
    {
        private object _source;
        private IList<ObjectNode> _nodes;

        public object Source
        {
            get => _source;
            set
            {
                _source = value;
                _nodes = null;
            }
        }

        [UITree(nameof(ObjectNode.Children)), UILayout(RowSizeMode = SizeMode.Fill)]
        public IList<ObjectNode> Nodes => _nodes ??= _source == null ? Array.Empty<ObjectNode>() : ObjectNode.Create(_source).Children;
    }
}
