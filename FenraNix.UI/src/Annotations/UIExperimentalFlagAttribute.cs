/*
 * Tags a class, method or property with a flag name. AllowMultiple lets one member carry several
 * flags, each as its own instance.
 */
using System;
using System.ComponentModel;

namespace FenraNix.UI.Annotations
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class UIExperimentalFlagAttribute : UIAttribute
    {
        public string FlagName { get; }

        public UIExperimentalFlagAttribute(string flagName) => FlagName = flagName;
    }
}
