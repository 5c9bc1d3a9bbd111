/*
 * Holds three optional strings for menu attaching, attached and detached. Each stays null unless
 * it is set as a named argument.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UIControllerEventsAttribute : UIAttribute
    {
        #region Properties

        public string OnMenuAttaching { get; set; }
        public string OnMenuAttached { get; set; }
        public string OnMenuDetached { get; set; }

        #endregion
    }
}
