/*
 * Fills an XML print template with data by editing the XmlDocument in place. ResolveMacros walks
 * the tree from the root and sends every text-like node through MacroResolver.Resolve with the
 * current data context. A "collection" element is expanded by cloning the children of its
 * "collection.item" once per item of the bound sequence. Each clone is resolved against its item,
 * with a 1-based item number, and inserted before the collection element. Nothing is changed when
 * no model was given.
 */
using System.Collections;
using System.Linq;
using System.Xml;
using ELMEVEX;
using ELMEVEX.Utils;

namespace TalteZa.Printing.EscPos
{
    public class TemplateParser
    {
        protected MacroResolver MacroResolver { get; }
        private XmlDocument _document;
        private object _model;

        public TemplateParser(XmlDocument document, object model, MacroResolver macroResolver)
        {
            Guard.ArgumentNotNull(document, nameof(document));
            _document = document;
            _model = model;
            MacroResolver = macroResolver;
        }

        public void ResolveMacros()
        {
            if (_model == null)
                return;
            ResolveMacrosForElementRecursive(_document.DocumentElement, _model);
        }

        private void ResolveMacrosForElementRecursive(XmlElement element, object dataContext, int? itemIndex = null)
        {
            if (element.NodeType == XmlNodeType.Element &&
                element.Name == "collection")
            {
                // The DataSource attribute holds a braced path such as "{Lines}". Leading and
                // trailing braces are trimmed to give the path passed to GetPropertyValue.
                var dataSource = element.Attributes.GetNamedItem("DataSource")?.Value?.TrimStart('{')?.TrimEnd('}');
                if (string.IsNullOrEmpty(dataSource))
                    return;
                // Takes the first "collection.item" descendant in document order, at any depth
                // below the collection element.
                var itemElement = element.GetElementsByTagName("collection.item").Item(0);
                if (itemElement == null)
                    return;
                // Generated copies become siblings of the collection element, so it needs a
                // parent. The collection element itself stays in the document after its copies.
                if (element.ParentNode == null)
                    return;
                var collectionValue = MacroResolver.GetPropertyValue(dataContext, dataSource);
                if (collectionValue == null)
                    return;

                // A non-null bound value that is not a sequence throws, while a null one leaves
                // the template unexpanded.
                if (!(collectionValue is IEnumerable))
                    throw new System.InvalidOperationException("Invalid binding");
                int i = 0;
                foreach (var item in (collectionValue as IEnumerable).Cast<object>())
                {
                    // Incremented before use, so the first item gets number 1, which is what
                    // {ds:iterator} prints.
                    i++;
                    foreach (var childNode in itemElement.ChildNodes)
                    {
                        if (childNode is XmlElement childElement)
                        {
                            // Each element child is deep-cloned and resolved before insertion. The
                            // template under collection.item therefore stays unresolved for the
                            // next item. Text nodes directly under collection.item are not copied.
                            var elementCopy = childElement.CloneNode(true) as XmlElement;

                            ResolveMacrosForElementRecursive(elementCopy, item, itemIndex: i);
                            element.ParentNode.InsertBefore(elementCopy, element);
                        }
                    }
                }

            }
            else
                foreach (var subNode in element.ChildNodes)
                {
                    // XmlCharacterData covers text, CDATA, whitespace and comment nodes, so
                    // placeholders inside XML comments are resolved too.
                    if (subNode is XmlCharacterData nodeText)
                    {
                        nodeText.Value = MacroResolver.Resolve(nodeText.Value, dataContext, itemIndex);
                    }
                    if (subNode is XmlElement nodeElement)
                    {
                        ResolveMacrosForElementRecursive(nodeElement, dataContext, itemIndex);
                    }
                }
        }
    }
}
