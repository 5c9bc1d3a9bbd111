/*
 * Attaches a class string to a property or class. The params constructor joins its parts with a
 * space through DataHelper.JoinWithoutNullOrEmpty.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public class UIClassAttribute : Attribute
    {
        public string Class { get; }

        public UIClassAttribute(string @class) => Class = @class;
        public UIClassAttribute(params string[] @class) => Class = DataHelper.JoinWithoutNullOrEmpty(" ", @class);
    }
}
