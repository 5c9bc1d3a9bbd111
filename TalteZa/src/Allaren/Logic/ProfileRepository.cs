/*
 * Reads and updates Profile rows in the central database. Each query method opens its own link and
 * disposes it before returning. GetFirstAutoSignIn, GetProfile and List build their SQL through
 * GetProfilesQuery, which selects every mapped column. OnUpdating enforces the main-profile and
 * auto sign-in rules before a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Sql;
using Allaren.Data.Repositories;
using Allaren.Helpers;

namespace Allaren.Logic
{
    public class ProfileRepository : CentralDbRepository<Profile>
    {
        public Profile GetLogin()
        {
            // Any failure, including a database error, is swallowed and reported as null, the same
            // result as when no profile carries the Login flag.
            try
            {
                using(var link = CreateLink())
                {
                    return link.EntityQuery<Profile>()
                    .Where(x => (x.Flag & ProfileFlag.Login) == ProfileFlag.Login)
                    .FirstOrDefault();
                }
            }
            catch
            {
                return null;
            }
        }

        public Profile GetFirstAutoSignIn()
        {
            try
            {
                // Limit 1 with FirstOrDefault returns one auto sign-in profile or null, and errors
                // also give null.
                var (query, t) = GetProfilesQuery();

                query.Where.AddEquals(t.IsAutoSignIn, true);
                query.Limit = 1;

                using(var link = CreateLink())
                {
                    return link.Execute<Profile>(query).FirstOrDefault();
                }
            }
            catch
            {
                return null;
            }
        }

        public int GetCount()
        {
            using(var link = CreateLink())
            {
                return link.EntityQuery<Profile>().Count();
            }
        }

        public Profile GetProfile(string databaseHash, int userId)
        {
            var (query, t) = GetProfilesQuery();

            query.Where.AddEquals(t.VendoDatabaseHash, databaseHash);
            query.Where.AddEquals(t.VendoUserID, userId);
            query.Limit = 1;

            using (var link = CreateLink())
            {
                return link.Execute<Profile>(query).FirstOrDefault();
            }
        }
       
        public Profile[] List()
        {
            var (query, t) = GetProfilesQuery();

            using (var link = CreateLink())
            {
                return link.Execute<Profile>(query).ToArray();
            }
        }

        /// <summary>
        /// A new profile (Id 0) becomes the main one when there are no stored profiles or every
        /// stored profile is an example.
        /// </summary>
        protected override void OnUpdating(Profile entity)
        {
            if(entity.Id == 0)
            {
                if(List().Where(x => x.IsExample == false).Count() == 0)
                {
                    entity.IsMain = true;
                }
            }

            // Only one profile may have auto sign-in, so saving a second one throws and names the
            // profile that already has it. Excluding the entity's own Id lets a profile keep its
            // flag when it is saved again.
            if(entity.AutoSignIn)
            {
                var result = List().Where(x => x.AutoSignIn && x.Id != entity.Id).FirstOrDefault();

                if(result != null)
                {
                    throw new Exception($@"Profil {result.DisplayName} ma już ustawioną flagę Automatyczne logowanie");
                }
            }
        }

        private (SqlQuerySelect query, ProfileTable t) GetProfilesQuery()
        {
            var query = new SqlQuerySelect();

            // The table is aliased "p", and each column is selected under its entity property
            // name.
            var t = (query.From.Add(new ProfileTable("p")) as ProfileTable);

            foreach(var c in EntityTableInfo<Profile>.Instance.Columns)
            {
                query.Select.Add(t, c.Name, c.PropertyName);
            }

            return (query, t);
        }
    }
}
