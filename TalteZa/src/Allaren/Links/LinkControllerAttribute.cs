/*
 * Exports the marked class as an ILinkController and checks its address once, when the attribute
 * is built, storing it in the form "/seg/seg/" with each segment made only of letters or digits.
 */
using System;
using System.ComponentModel.Composition;
using Allaren.Utils;
using Allaren.Logic;

namespace Allaren.Links
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LinkControllerAttribute : ExportAttribute
    {
        private const string InvalidControllerName = "Invalid controller area/name.";

        public string Address { get; private set; }

        public LinkControllerAttribute(string address) : base(typeof(ILinkController))
        {
            if (string.IsNullOrWhiteSpace(address))
                throw new ArgumentNullException(nameof(address));

            address = address.Replace("\\", "/");
            if (!address.StartsWith("/"))
                address = "/" + address;

            // s is true right after a letter or digit, and a slash is allowed only then, so
            // doubled slashes and symbols such as '-' throw. Example: "orders\list" becomes
            // "/orders/list", passes, and is stored as "/orders/list/".
            var s = true;
            for (var i = 0; i < address.Length; i++)
            {
                var c = address[i];
                if (char.IsLetterOrDigit(c))
                {
                    s = true;
                }
                else if (c == '/')
                {
                    if (s)
                        s = false;
                    else
                        throw new ArgumentException(InvalidControllerName);
                }
                else
                {
                    throw new ArgumentException(InvalidControllerName);
                }
            }

            // Rejects input ending in a slash, and also "/" alone, even though the stored form
            // always gets a trailing slash added below.
            if (!s)
                throw new ArgumentException(InvalidControllerName);

            if (!address.EndsWith("/"))
                address += "/";

            Address = address;
        }
    }
}
