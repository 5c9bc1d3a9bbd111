/*
 * Builds an XmlDocument describing the properties of entity types. Under "root" there is one flat
 * element per type, and each holds an element per property. A property with child properties gets
 * a ReferenceType attribute, plus IsCollection="1" when it has an EnumarationType, and its type is
 * then added under root in the same way. A type whose element already exists is skipped, so every
 * type appears once and self-referencing types do not recurse without end.
 */
using System;
using System.Linq;
using System.Xml;
using ELMEVEX;
using TalteZa.Printing.EscPos.Nodes;
using TalteZa.Entities;

namespace TalteZa.Printing.XML
{
    public static class PrintMacrosTreeGenerator
    {
        public static XmlDocument GenerateForAllEntities()
        {
            // Takes every type in this assembly assignable to ILogicEntity, which can include
            // interfaces and abstract classes.
            var types = typeof(PrintMacrosTreeGenerator).Assembly.GetTypes()
                .Where(x => typeof(ILogicEntity).IsAssignableFrom(x));

            return Generate(types.ToArray());
        }

        public static XmlDocument Generate(Type type) => Generate(new[] { type });

        public static XmlDocument Generate(Type[] types)
        {
            var referenceResolver = new TalteZaReferenceResolver();

            return Generate(types.Select(x => (x.Name, referenceResolver.GetPropertiesForType(x, false))).ToArray());
        }

        public static XmlDocument Generate((string, PropertyInfoModel[])[] models)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);

            foreach (var model in models)
                Generate(doc, model.Item1, model.Item2);

            return doc;
        }

        #region Private methods

        private static void Generate(XmlDocument document, string name, PropertyInfoModel[] properties)
        {
            // The name is used as an XPath query for a direct child of root. Finding a match means
            // the type is already written, and this return also ends recursion cycles.
            if (document.DocumentElement.SelectSingleNode(name) != null)
                return;

            XmlElement element = document.CreateElement(name);
            document.DocumentElement.AppendChild(element);

            foreach (var property in properties)
            {
                try
                {
                    XmlElement propertyElement = document.CreateElement(property.PropertyName);
                    // The property's element is added before the checks below, so Nullable and
                    // string properties still appear, just with no attributes.
                    element.AppendChild(propertyElement);

                    if (property.Children != null && property.Children.Any())
                    {
                        if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                            continue;

                        if (property.PropertyType == typeof(string))
                            continue;

                        XmlAttribute isRef = document.CreateAttribute("ReferenceType");
                        // Prefers the enumeration type's name over the property type's name. For
                        // example, a collection property whose EnumarationType is Line gets
                        // ReferenceType="Line", and Line is generated next.
                        var referenceType = DataHelper.FirstNotNullOrEmpty(new[] { property.EnumarationType?.Name, property.PropertyType.UnderlyingSystemType.Name });
                        isRef.Value = referenceType;
                        propertyElement.Attributes.Append(isRef);

                        if (property.EnumarationType != null)
                        {
                            XmlAttribute isCollection = document.CreateAttribute("IsCollection");
                            isCollection.Value = "1";
                            propertyElement.Attributes.Append(isCollection);
                        }

                        Generate(document, referenceType, property.Children);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one property is written to the console, and the loop moves on
                    // to the next property.
                    Console.WriteLine(ex);
                }
            }
        }

        #endregion Private methods
    }
}
