/*
 * Static entry points that run printing markup through XMLParser with a chosen result builder: an
 * ESC/POS byte buffer builder or an HtmlBuilder. Templates are first loaded as XML, and their
 * macros are resolved against a model before the same document is rendered.
 */
using System;
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public static class EscPos
    {
        public static string GetBufferFromTemplate(string template, object model)
        {
            XmlDocument xmlDocument = null;

            try
            {
                xmlDocument = XMLParser.LoadFromString(template);
            }
            catch (Exception)
            {
                throw;
            }

            var macroResolver = new MacroResolver() { ReferenceResolver = new TalteZaReferenceResolver() };
            var parser = new TemplateParser(xmlDocument, model, macroResolver);

            // The xmlDocument handed to TemplateParser is the one rendered next, so macro results
            // reach the output only through that document.
            parser.ResolveMacros();

            // Despite the method name, this returns HTML text from HtmlBuilder, not an ESC/POS
            // buffer.
            return GetHtmlFromXml(xmlDocument);
        }

        public static byte[] GetBufferFromXml(string xml)
        {
            var parser = new XMLParser(new EscPosBufferBuilder(true, null));
            // The cast relies on Parse returning the builder type it was given. If it does not,
            // builder is null and Build throws.
            var builder = parser.Parse(xml) as EscPosBufferBuilder;
            return builder.Build();
        }

        public static byte[] GetBufferFromXml(XmlDocument xmlDocument)
        {
            var parser = new XMLParser(new EscPosBufferBuilder(true, null));
            var builder = parser.Parse(xmlDocument) as EscPosBufferBuilder;
            return builder.Build();
        }

        public static string GetHtmlFromXml(string xml)
        {
            return GetHtmlFromXml(XMLParser.LoadFromString(xml));
        }

        public static string GetHtmlFromXml(XmlDocument xmlDocument)
        {
            // A fresh HtmlBuilder is created on each call, so no output carries over between
            // calls.
            var parser = new XMLParser(new HtmlBuilder());
            var builder = parser.Parse(xmlDocument) as HtmlBuilder;
            return builder.Build();
        }
    }
}
