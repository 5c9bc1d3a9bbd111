namespace ELMEVEX.UI
{
    using System;

    public static class UICommandManagerProvider
    {
        /// <summary>
        /// The command manager of a controller for a model type. The commands its methods declare are resolved by
        /// the model resolver (FenraNix.UI.Design.UIModelResolver) as for any controller; the manager holds the ones
        /// registered beside them.
        /// </summary>
        public static UICommandManager GetDefaultUICommandManager(object controller, Type modelType)
        {
            return new UICommandManager(controller, modelType);
        }
    }
}
