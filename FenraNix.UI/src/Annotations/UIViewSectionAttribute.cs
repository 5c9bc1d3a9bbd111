/*
 * Property attribute that names a view section; the name is stored as given, including null.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIViewSectionAttribute : UIAttribute
    {
        public string Name { get; }

        public UIViewSectionAttribute(string name)
        {
            Name = name;
        }
    }
}
