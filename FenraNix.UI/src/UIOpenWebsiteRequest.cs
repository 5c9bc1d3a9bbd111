/*
 * Command result asking to open an address, in the browser by default. The target can be changed
 * after construction.
 */
using System;

namespace FenraNix.UI
{
    public class UIOpenWebsiteRequest : IUICommandResult
    {
        public string Address { get; }
        public UIOpenWebsiteTarget Target { get; set; }

        public UIOpenWebsiteRequest(string address, UIOpenWebsiteTarget target = UIOpenWebsiteTarget.Browser)
        {
            // The string address is stored without validation.
            Address = address;
            Target = target;
        }
        /// <summary>
        /// A Uri is stored as its ToString text, so both constructors expose the same string
        /// property.
        /// </summary>
        public UIOpenWebsiteRequest(Uri address, UIOpenWebsiteTarget target = UIOpenWebsiteTarget.Browser)
        {
            Address = address.ToString();
            Target = target;
        }
    }
}
