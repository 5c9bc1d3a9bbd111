namespace ELMEVEX.UI
{
    using System;

    /// <summary>
    /// A model or controller that registers its own commands for the view of a model type
    /// (the model resolver adds them to the commands of its methods).
    /// </summary>
    public interface ICustomUICommandManagerProvider
    {
        IUICommandManager GetUICommandManager(Type modelType);
    }
}
