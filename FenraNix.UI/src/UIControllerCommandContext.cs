/*
 * Pairs a model with its controller, and either may be null. LinkCommand reads Model from an owner
 * of this type to resolve link macros.
 */
namespace FenraNix.UI
{
    internal class UIControllerCommandContext
    {
        public object? Model { get; }
        public object? Controller { get; }

        public UIControllerCommandContext(object? model, object? controller)
        {
            Model = model;
            Controller = controller;
        }
    }
}
