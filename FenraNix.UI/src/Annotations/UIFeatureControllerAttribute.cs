/*
 * Lists controller types for a class or property. The parameterless constructor sets Controllers
 * to Type.EmptyTypes rather than null. The params overload stores the given array as is.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UIFeatureControllerAttribute : Attribute
    {
        #region Properties

        public Type[] Controllers { get; }

        #endregion
        #region Constructors

        public UIFeatureControllerAttribute() 
        {
            Controllers = Type.EmptyTypes;
        }
        public UIFeatureControllerAttribute(params Type[] controllerTypes)
        {
            Controllers = controllerTypes;
        }

        #endregion
    }
}
