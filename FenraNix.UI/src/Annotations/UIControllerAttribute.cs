/*
 * Lists controller types for a class. The params array is stored as passed, so calling it with no
 * arguments yields an empty array.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UIControllerAttribute : Attribute
    {
        #region Properties

        public Type[] Controllers { get; }

        #endregion
        #region Constructors

        public UIControllerAttribute(params Type[] controllerTypes) 
        {
            Controllers = controllerTypes;
        }

        #endregion
    }
}
