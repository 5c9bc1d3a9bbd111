/*
 * Class attribute that names a controller type; the parameterless constructor leaves
 * ControllerType null, and the private setter fixes it after construction.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class UIControllerAttribute : Attribute
    {
        public UIControllerAttribute()
        {
        }

        public UIControllerAttribute(Type controllerType)
        {
            ControllerType = controllerType;
        }

        public Type ControllerType { get; private set; }
    }
}
