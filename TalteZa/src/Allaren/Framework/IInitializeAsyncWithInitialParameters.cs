namespace Allaren.Framework
{
    /// <summary>
    /// A class that takes its initial parameters (its own SetInitializationParameters method) from the initializer that
    /// <see cref="VendoAsyncClassFactory.Create{T}"/> receives, before <see cref="IInitializeAsync.InitializeAsync"/> runs.
    /// </summary>
    public interface IInitializeAsyncWithInitialParameters
    {
    }
}
