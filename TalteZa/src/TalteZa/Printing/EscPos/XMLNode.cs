/*
 * Base of the node tree the parser builds from receipt XML. Each node keeps its element's
 * attributes, inner XML and parent; Draw calls Open, draws every child in document order, then
 * calls Close, so formatting opened by a node wraps all of its children's output. Subclasses
 * supply Open and Close and can read attributes through Contains and TryParseDefault or find
 * enclosing nodes with GetParentRecursive.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using ELMEVEX;

namespace TalteZa.Printing.EscPos
{
    public abstract class XMLNode
    {
        protected List<XMLNode> _children;

        protected XmlAttributeCollection Attributes { get; }

        public string Content { get; }

        protected XMLNode Parent { get; }

        /// <summary>
        /// Wraps the live list instead of copying it, so the view reflects children added later.
        /// </summary>
        public ReadOnlyCollection<XMLNode> Children
        {
            get
            {
                return
                    new ReadOnlyCollection<XMLNode>(_children);
            }
        }

        public XMLNode(XmlAttributeCollection attributes, string content, XMLNode parentNode)
        {
            Attributes = attributes;
            Content = content;
            _children = new List<XMLNode>();
            Parent = parentNode;
        }

        /// <summary>
        /// Walks up through the ancestors and returns the nearest one of type TNode, or null once
        /// the root is passed.
        /// </summary>
        protected TNode GetParentRecursive<TNode>() where TNode : XMLNode
        {
            if (Parent == null)
            {
                return null;
            }

            if (Parent is TNode)
            {
                return Parent as TNode;
            }

            return
                Parent
                .GetParentRecursive<TNode>();
        }

        public void AddChild(XMLNode child)
        {
            // Null children are ignored and never reach the list.
            if (child == null)
            {
                return;
            }

            _children.Add(child);
        }

        public abstract IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder);

        public abstract IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder);

        protected string GetContent()
        {
            return Content;
        }

        public virtual IPrintResultBuilder Draw(IPrintResultBuilder bufferBuilder)
        {
            Open(bufferBuilder);
            if (_children.Count > 0)
            {
                _children.ForEach((child) =>
                {
                    child.Draw(bufferBuilder);
                });
            }
            Close(bufferBuilder);
            return bufferBuilder;
        }

        public bool Contains(string attributeName)
        {
            return Attributes[attributeName] != null;
        }

        public T TryParseDefault<T>(string attributeName)
        {
            // A missing attribute is parsed as an empty string, with default(T) passed as the
            // fallback value.
            var attributeValue = Attributes[attributeName]?.Value ?? string.Empty;

            return attributeValue.TryParseDefault(default(T));
        }
    }
}
