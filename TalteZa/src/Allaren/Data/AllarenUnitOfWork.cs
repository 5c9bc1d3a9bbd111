using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Allaren.Data.Repositories;

namespace Allaren.Data
{
    /// <summary>
    /// The repositories of the Allaren half: one unit for online mode, one for offline mode. A repository is the class marked
    /// [RepositoryExport] for the unit's mode that implements the interface asked for (a repository exported for one mode
    /// only serves both, as the online-only repositories of TalteZa.Data.UnitOfWork do), else the repository of TalteZa.Data.UnitOfWork
    /// that implements it; one instance per unit.
    /// </summary>
    public class AllarenUnitOfWork
    {
        private static readonly AllarenUnitOfWork s_online = new AllarenUnitOfWork(true);
        private static readonly AllarenUnitOfWork s_offline = new AllarenUnitOfWork(false);

        private readonly ConcurrentDictionary<Type, object> m_repositories = new ConcurrentDictionary<Type, object>();

        private AllarenUnitOfWork(bool isOnline)
        {
            IsOnline = isOnline;
        }

        /// <summary>The unit of the current mode (TalteZa.AppContext.IsOnline).</summary>
        public static AllarenUnitOfWork Instance => GetUnit();

        /// <summary>The unit of the given mode, or of the current mode when none is given.</summary>
        public static AllarenUnitOfWork GetUnit(bool? online = null)
        {
            return (online ?? TalteZa.AppContext.IsOnline) ? s_online : s_offline;
        }

        public bool IsOnline { get; }

        /// <summary>The name of the data type, as a list of records of several types shows it.</summary>
        public static string GetDataTypeDescription(Allaren.API.DTO.TypDanychRekordu dataType) => dataType.ToString();

        public TRepository GetRepository<TRepository>()
            where TRepository : class
        {
            return (TRepository)m_repositories.GetOrAdd(typeof(TRepository), CreateRepository);
        }

        /// <summary>The repository of the records of the data type (the one TalteZa.Data.UnitOfWork holds for it), or null.</summary>
        public IRepository GetRepositoryByDataType(Allaren.API.DTO.TypDanychRekordu dataType) => (IsOnline ? TalteZa.Data.UnitOfWork.s_online : TalteZa.Data.UnitOfWork.s_offline).GetRepositoryByDataType(dataType);

        private object CreateRepository(Type repositoryType)
        {
            var exported = typeof(AllarenUnitOfWork).Assembly.GetTypes()
                .Where(x => x.IsClass && !x.IsAbstract && repositoryType.IsAssignableFrom(x))
                .Select(x => (type: x, export: x.GetCustomAttribute<RepositoryExportAttribute>()))
                .Where(x => x.export != null)
                .ToList();
            var type = exported.FirstOrDefault(x => x.export.IsOnline == IsOnline).type ?? exported.FirstOrDefault().type;
            if (type != null)
                return Activator.CreateInstance(type);

            // the repositories of TalteZa.Data.UnitOfWork (the same unit of the older half) serve the interfaces they implement
            var unit = IsOnline ? TalteZa.Data.UnitOfWork.s_online : TalteZa.Data.UnitOfWork.s_offline;
            return typeof(TalteZa.Data.UnitOfWork).GetProperties()
                .Where(x => x.GetIndexParameters().Length == 0 && repositoryType.IsAssignableFrom(x.PropertyType))
                .Select(x => x.GetValue(unit))
                .FirstOrDefault()
                ?? throw new NotSupportedException($"No repository is exported for {repositoryType.Name}.");
        }
    }
}
