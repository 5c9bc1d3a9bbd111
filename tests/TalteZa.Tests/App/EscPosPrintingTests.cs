using System.Collections.Generic;
using System.Linq;
using System.Text;
using TalteZa.Printing.EscPos;
using Xunit;

namespace TalteZa.Tests.App
{
    // Mobile printing (Printing/EscPos): a print template is bound to its data (TemplateParser + MacroResolver), then
    // XMLParser turns it into the printer's ESC/POS commands (EscPosBufferBuilder) or the HTML preview (HtmlBuilder).
    public class EscPosPrintingTests
    {
        public class Line
        {
            public string Article { get; set; }
            public decimal Price { get; set; }
        }

        public class Receipt
        {
            public string Client { get; set; }
            public IList<Line> Positions { get; set; }
        }

        private const string Template =
            "<document><bold><text-line>Klient: {Client}</text-line></bold>" +
            "<collection DataSource=\"{Positions}\"><collection.item><text-line>{ds:iterator}. {Article} {Price format=\"0.00\"}</text-line></collection.item></collection>" +
            "<paper-cut/></document>";

        private static System.Xml.XmlDocument Bind(object model)
        {
            var xml = XMLParser.LoadFromString(Template);
            new TemplateParser(xml, model, new MacroResolver()).ResolveMacros();
            return xml;
        }

        private static readonly Receipt Model = new Receipt
        {
            Client = "ACME",
            Positions = new[] { new Line { Article = "Kawa", Price = 12.5m }, new Line { Article = "Herbata", Price = 7m } }
        };

        private static int IndexOf(byte[] buffer, byte[] part) =>
            Enumerable.Range(0, buffer.Length - part.Length + 1).FirstOrDefault(i => buffer.Skip(i).Take(part.Length).SequenceEqual(part), -1);

        [Fact]
        public void Template_BoundToReceipt_PrintsEscPosCommandsWithTheValuesAndOneLinePerPosition()
        {
            var buffer = ((EscPosBufferBuilder)new XMLParser(new EscPosBufferBuilder(true, 32)).Parse(Bind(Model))).Build();

            Assert.Equal(new byte[] { 0x1B, 0x40 }, buffer.Take(2));
            var client = IndexOf(buffer, Encoding.ASCII.GetBytes("Klient: ACME"));
            var first = IndexOf(buffer, Encoding.ASCII.GetBytes("1. Kawa 12.50"));
            var second = IndexOf(buffer, Encoding.ASCII.GetBytes("2. Herbata 7.00"));
            Assert.True(client > 0 && first > client && second > first, $"{client} {first} {second}");
            Assert.True(IndexOf(buffer, new byte[] { 0x1B, 0x45, 1 }) is var bold && bold > 0 && bold < client);
        }

        // A collection without a DataSource binds nothing and the rest of the template still prints.
        [Fact]
        public void Template_WithACollectionWithoutDataSource_PrintsTheRest()
        {
            var xml = XMLParser.LoadFromString("<document><text-line>Klient: {Client}</text-line>" +
                "<collection><collection.item><text-line>{Article}</text-line></collection.item></collection></document>");
            new TemplateParser(xml, Model, new MacroResolver()).ResolveMacros();
            var buffer = ((EscPosBufferBuilder)new XMLParser(new EscPosBufferBuilder(true, 32)).Parse(xml)).Build();

            Assert.True(IndexOf(buffer, Encoding.ASCII.GetBytes("Klient: ACME")) > 0);
        }

        [Fact]
        public void Template_BoundToReceipt_GivesTheHtmlPreview()
        {
            var html = ((HtmlBuilder)new XMLParser(new HtmlBuilder()).Parse(Bind(Model))).Build();

            Assert.Contains("Klient: ACME", html);
            Assert.Contains("2. Herbata 7.00", html);
        }
    }
}
