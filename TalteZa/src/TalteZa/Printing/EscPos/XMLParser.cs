/*
 * Turns receipt XML into calls on the one builder given at construction. The XML is loaded into an
 * XmlDocument, converted element by element into a node tree through NodeFactory, and the root
 * node's Draw then walks the tree and drives the builder. Output accumulates in that builder, so
 * parsing again with the same parser adds to what is already there.
 */
using System.IO;
using System.Xml;
using TalteZa.Printing.XML.Nodes;

namespace TalteZa.Printing.EscPos
{
    public class XMLParser
    { 
        IPrintResultBuilder _builder;
        public XMLParser(IPrintResultBuilder builder)
        {
            _builder = builder;
        }

        public IPrintResultBuilder Parse(string xml)
        {
            return Parse(LoadFromString(xml));
        }
        public IPrintResultBuilder Parse(XmlDocument xmlDocument)
        {
           return Compile(xmlDocument);          
        }

        private IPrintResultBuilder Compile(XmlDocument xmlDocument)
        {
            var xmlNode = Adapter(xmlDocument.DocumentElement, null);
            // An unknown root element produces no nodes, and the builder is returned untouched.
            if (xmlNode == null)
            {
                return _builder;
            }
            return xmlNode.Draw(_builder);
        }

        private XMLNode Adapter(XmlElement node, XMLNode parentNode)
        {
            var xmlNode = NodeFactory.Create(node.Name, node.Attributes, node.InnerXml, parentNode);
            // An unknown element is dropped with all its descendants, since its children are never
            // visited.
            if (xmlNode == null)
            {
               return null;
            }

             // The node is attached before its own children are processed, so siblings keep
             // document order.
             if(parentNode != null)
            {
                parentNode.AddChild(xmlNode);
            }

            if (node.ChildNodes.Count > 0)
            {
                foreach (var child in node.ChildNodes)
                {
                    // Only elements become nodes; text and other node kinds reach the tree only
                    // through each node's inner XML content.
                    if(child is XmlElement element)
                    {
                        Adapter(element, xmlNode);
                    }
                }
            }
            return xmlNode; 
        }

        public static XmlDocument LoadFromString(string xml)
        {
            var xmlDoc = new XmlDocument();
            // With no resolver, the document cannot fetch external DTDs or entities while loading.
            xmlDoc.XmlResolver = null;
            using (var memoryStream = new MemoryStream())
            {
                using (var streamWriter = new StreamWriter(memoryStream)) //write into memoryStream using streamWriter and UTF8 coding
                {
                    streamWriter.Write(xml);

                    streamWriter.Flush(); //flushing stream writer to underlying memory steam
                    memoryStream.Position = 0; //seek to the strat of stream for load
                    // Loading happens while the writer is still open; disposing the writer
                    // afterwards also disposes the stream, which the loaded document no longer
                    // needs.
                    xmlDoc.Load(memoryStream);

                    return xmlDoc; //return the XML document
                }
            }
        }
    }
}
