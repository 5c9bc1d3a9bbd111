/*
 * Builds an instance in a fixed order: construction, which may use a non-public parameterless
 * constructor, then the caller's initializer, then InitializeAsync when the type implements
 * IInitializeAsync. Because InitializeAsync runs last, it can rely on whatever the initializer
 * set.
 */
using System;
using System.Threading.Tasks;

namespace Allaren.Framework
{
    /// <summary>
    /// Creates the classes whose parameterless constructors are reserved for it: constructs, passes the initial parameters
    /// (the initializer), then runs <see cref="IInitializeAsync.InitializeAsync"/>.
    /// </summary>
    public static class VendoAsyncClassFactory
    {
        public static async Task<T> Create<T>(Func<T, Task> initializer = null) where T : class
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);

            if (initializer != null)
                await initializer(instance);

            if (instance is IInitializeAsync initializeAsync)
                await initializeAsync.InitializeAsync();

            return instance;
        }

        /// <summary>
        /// A null Action is accepted; it skips only the initializer step, and InitializeAsync still
        /// runs.
        /// </summary>
        public static Task<T> Create<T>(Action<T> initializer) where T : class
            => Create<T>(x =>
            {
                initializer?.Invoke(x);
                return Task.CompletedTask;
            });

        public static Task<TViewModel> CreateEntityVM<TViewModel, TEntity>(TEntity entity, Func<TViewModel, Task> initializer = null)
            where TViewModel : class, IEntityViewModel<TEntity>
            where TEntity : class
            => Create<TViewModel>(async x =>
            {
                // The entity is set first, so both the caller's initializer and InitializeAsync
                // see Model filled.
                await x.SetInitializationParameters(entity);
                if (initializer != null)
                    await initializer(x);
            });
    }
}
