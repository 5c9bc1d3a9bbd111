using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Framework;

namespace Allaren.UI.EntityUI
{
    /// <summary>
    /// Opens the window of an entity (AllarenEntityUIManager is the same class): the view model of the entity is the class that
    /// implements <see cref="IEntityViewModel{TEntity}"/> for it; an entity given by its key (or by its data type and id) is first
    /// read by the repository that reads the type.
    /// </summary>
    public static class VendoEntityUIManager
    {
        private static readonly ConcurrentDictionary<TypDanychRekordu, Type> s_dataTypes = new ConcurrentDictionary<TypDanychRekordu, Type>();
        private static readonly ConcurrentDictionary<Type, Type> s_viewModels = new ConcurrentDictionary<Type, Type>();

        /// <summary>Shows the entity in its window; returns the entity as the window left it.</summary>
        public static async Task<TEntity> ShowAsync<TEntity>(TEntity entity) where TEntity : class
        {
            VendoGuard.ArgumentNotNull(entity, nameof(entity));

            // a file (an attachment, a photo) has no card of its own: it opens as the TalteZa half opens it (CardManager: its content in the device's viewer)
            if (entity is global::Allaren.Entities.IMediaFileEntity)
            {
                TalteZa.Modules.Documents.Logic.CardManager.ShowCard(entity);
                return entity;
            }

            var viewModelType = GetViewModelType(typeof(TEntity));
            // the TalteZa half's cards take their record in the constructor
            var viewModel = (IEntityViewModel<TEntity>)(viewModelType.GetConstructor(new[] { typeof(TEntity) }) != null
                ? Activator.CreateInstance(viewModelType, entity)
                : Activator.CreateInstance(viewModelType, true));
            await viewModel.SetInitializationParameters(entity);
            if (viewModel is IInitializeAsync initializeAsync)
                await initializeAsync.InitializeAsync();

            await AllarenUIManager.ShowDialogAsync((object)viewModel);
            return viewModel.Model;
        }

        /// <summary>Reads the entity with the key and shows it (<see cref="ShowAsync{TEntity}(TEntity)"/>); null when there is none.</summary>
        public static async Task<TEntity> ShowAsync<TEntity>(object key) where TEntity : class
        {
            var entity = await LoadAsync(typeof(TEntity), key) as TEntity;
            return entity == null ? null : await ShowAsync(entity);
        }

        public static async Task ShowAsync(TypDanychRekordu dataType, int id)
        {
            if (!s_dataTypes.TryGetValue(dataType, out var entityType) && (entityType = EntityTypeOf(dataType)) == null)
                throw new NotSupportedException(NetTranslationsHelper._TX("Ten rodzaj obiektu nie jest wspierany.") + " (" + dataType + ")");

            var entity = await LoadAsync(entityType, id);
            if (entity == null)
                return;

            var show = typeof(VendoEntityUIManager).GetMethods()
                .Single(x => x.Name == nameof(ShowAsync) && x.IsGenericMethodDefinition && x.GetParameters()[0].ParameterType.IsGenericParameter)
                .MakeGenericMethod(entityType);
            await (Task)show.Invoke(null, new[] { entity });
        }

        /// <summary>The TalteZa half's entity whose records are of the data type (<see cref="TalteZa.Entities.LogicEntity.GetDataType"/>).</summary>
        private static Type EntityTypeOf(TypDanychRekordu dataType)
        {
            var type = typeof(TalteZa.Entities.LogicEntity).Assembly.GetTypes()
                .Where(x => !x.IsAbstract && typeof(TalteZa.Entities.LogicEntity).IsAssignableFrom(x) && x.GetConstructor(Type.EmptyTypes) != null)
                .FirstOrDefault(x => { try { return ((TalteZa.Entities.LogicEntity)Activator.CreateInstance(x)).GetDataType() == dataType; } catch (Exception) { return false; } });
            return type == null ? null : s_dataTypes.GetOrAdd(dataType, type);
        }

        private static async Task<object> LoadAsync(Type entityType, object key)
        {
            if (key == null)
                return null;
            var loader = RepositoryLoader(entityType) ?? TalteZaRepositoryLoader(entityType);
            if (loader == null)
                throw new NotSupportedException(NetTranslationsHelper._TX("Ten rodzaj obiektu nie jest wspierany.") + " (" + entityType.Name + ")");

            return await loader(key);
        }

        /// <summary>The Get(key) of the current unit's repository whose interface reads the entity type.</summary>
        private static Func<object, Task<object>> RepositoryLoader(Type entityType)
        {
            var get = entityType.Assembly.GetTypes()
                .Where(x => x.IsInterface && typeof(Allaren.Data.Repositories.IRepository).IsAssignableFrom(x))
                .Select(x => x.GetMethod("Get", new[] { typeof(object) }))
                .FirstOrDefault(x => x != null && x.ReturnType == typeof(Task<>).MakeGenericType(entityType));
            if (get == null)
                return null;

            return async key =>
            {
                var repository = typeof(VendoUnitOfWork).GetMethod(nameof(VendoUnitOfWork.GetRepository)).MakeGenericMethod(get.DeclaringType).Invoke(VendoUnitOfWork.Instance, null);
                var task = (Task)get.Invoke(repository, new[] { key });
                await task;
                return task.GetType().GetProperty(nameof(Task<object>.Result)).GetValue(task);
            };
        }

        /// <summary>The entities of the TalteZa half: the Get(key) of their repository in TalteZa.Data.UnitOfWork (as the Allaren controllers save them there).</summary>
        private static Func<object, Task<object>> TalteZaRepositoryLoader(Type entityType)
        {
            var repository = TalteZa.Data.UnitOfWork.Instance.GetRepositoryByEntity(entityType);
            return repository == null ? null : key => Task.Run(() => repository.Get(key));
        }

        private static Type GetViewModelType(Type entityType)
        {
            return s_viewModels.GetOrAdd(entityType, t =>
            {
                // The Allaren half asks here (the TalteZa half opens its records through CardManager): the record's own card ("<Entity>VM")
                // before other views of it (a draft position's card), and of the two halves' cards the Allaren one where it stands.
                var contract = typeof(IEntityViewModel<>).MakeGenericType(t);
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Where(x => !x.IsDynamic)
                    .SelectMany(x => { try { return x.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException ex) { return ex.Types.Where(y => y != null).ToArray(); } })
                    .Where(x => !x.IsAbstract && !x.IsGenericTypeDefinition && contract.IsAssignableFrom(x))
                    .OrderBy(x => x.Name == t.Name + "VM" ? 0 : 1)
                    .ThenBy(x => x.Namespace?.StartsWith("Allaren.") == true ? 0 : 1)
                    .FirstOrDefault()
                    ?? throw new NotSupportedException(NetTranslationsHelper._TX("Brak okna dla obiektu.") + " (" + t.Name + ")");
            });
        }
    }
}
