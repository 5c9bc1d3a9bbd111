using System;
using Allaren.API.DTO.Pracownicy;
using Allaren.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using System.Threading.Tasks;
using Allaren.API;
using FenraNix.Utils;

namespace Allaren.Data.Repositories
{
    /// <summary>
    /// Provides utilities to manage Employee.
    /// </summary>
    [RepositoryExport(true)]
    public class EmployeeRepository : Repository<Employee>, IEmployeeRepository
    {
        /// <summary>
        /// Gets an entity with a specified key. If such entity does not exist, method returns null.
        /// </summary>
        /// <param name="key">The Id.</param>
        public override async Task<Employee> Get(object key)
        {
            _ = (int)key;

            var query = AllarenQueryHelper.GetEmployeeQuery((int)key);
            var pracownik = await Task.Run(() => AllarenApi.PracownicyPracownicy.Pracownik(query, null));
            if (pracownik == null)
                return null;

            return AllarenMapper.ReadEmployee(pracownik);
        }

        public override Task<int> UpsertCore(System.Collections.Generic.IEnumerable<Employee> entities)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes a specified entity from repository and application database.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public override Task<bool> Delete(Employee entity)
        {
            throw new NotImplementedException();
        }
    }
}
