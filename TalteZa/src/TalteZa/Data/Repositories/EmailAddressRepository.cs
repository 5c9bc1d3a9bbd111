/*
 * Stores e-mail addresses that belong to a connected object, identified by a record type plus an
 * ID. The online repository reads and writes them through the AllarenApi e-mail endpoint. The
 * offline repository queries and deletes rows of a local EmailAddressTable with SQL built from
 * query objects. Both repositories list and delete by the connected object's type and a set of its
 * IDs, not by the address ID.
 */
using Generic = System.Collections.Generic;
using System.Linq;
using System.Collections.Generic;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using Allaren.Data;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using Allaren.Logic;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;

namespace TalteZa.Data.Repositories
{
  public class EmailAddressOnlineRepository : Repository<EmailAddress>, IEmailAddressRepository
  {
    public IList<EmailAddressListItemModel> GetList(
      TypDanychRekordu connectedObjectType,
      int[] connectedObjectIDs)
    {
      return AllarenApiLazyList.Create(
        AllarenQueryHelper.GetEmailAddressListOnlineQuery(connectedObjectType, connectedObjectIDs),
        (dto, request) => AllarenApi.CRMAdresyEmail.Lista(dto, request),
        AllarenMapper.ReadEmailAddressListItem
      );
    }

    public override EmailAddress Get(params object[] key)
    {
      // Only the first key is used, and it must be a boxed int or the cast throws.
      var mainId = (int) key[0];
      var item = AllarenApi.CRMAdresyEmail.Lista(AllarenQueryHelper.GetEmailAddressCardQuery(mainId))
        .Rekordy.FirstOrDefault();
      // A query that matches nothing yields null rather than an exception.
      if (item is null) return null;
      return item.ReadEmailAddress();
    }

    public override int Upsert(IEnumerable<EmailAddress> entities)
    {
      foreach (var entity in entities)
      {
        if (!entity.IsInAllaren())
        {
          // The result of the add call is discarded, so the entity's Id is left unchanged.
          AllarenApi.CRMAdresyEmail.Dodaj(entity.CreateEmailAddress());
        }
        else
        {
          AllarenApi.CRMAdresyEmail.Aktualizuj(entity.UpdateEmailAddress());
        }
      }

      // Count enumerates entities a second time, so a lazy sequence is evaluated twice.
      return entities.Count();
    }


    public void DeleteByConnectedObjectType(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
    {
      // Sends one delete request per ID, and each request names only the connected object's type
      // and ID, with no address ID; an empty array sends nothing.
      foreach (var connectedObjectID in connectedObjectIDs)
        AllarenApi.CRMAdresyEmail.Usun(new AdresEmailUsuniecieDTO
        {
          ObiektPowiazany = new TIDDTO
          {
            DataType = connectedObjectType,
            ID = connectedObjectID,
          },
        });
    }
  }

  public class EmailAddressOfflineRepository : OfflineRepository<EmailAddress, EmailAddressTable>, IEmailAddressRepository
  {
    public void DeleteByConnectedObjectType(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
    {
      // Commit is reached only after Execute succeeds, so if the delete throws, the transaction is
      // disposed without being committed.
      using (var link = CreateLink())
      using (var transaction = link.Begin())
      {
        var table = new EmailAddressTable();
        var query = new SqlQueryDelete(table.Table.ToString(), table.Alias);
        // Builds a single DELETE restricted to the given type and to an IN list of all the IDs,
        // for example type T with IDs 3 and 7 removing every address of T:3 and T:7.
        query.Where.AddEquals(query.From, table.ConnectedObjectType.ColumnName, SqlExpression.Argument(connectedObjectType));
        query.Where.AddIn(query.From, table.ConnectedObjectID.ColumnName, connectedObjectIDs);
        link.Execute(query);
        transaction.Commit();
      }
    }

    public IList<EmailAddressListItemModel> GetList(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
    {
      var query = new SqlQuerySelect();
      var table = query.From.Add<EmailAddressTable>();
      query.Select.Add(table.Id, nameof(EmailAddressListItemModel.Id));
      query.Select.Add(table.Address, nameof(EmailAddressListItemModel.Address));
      query.Where.AddEquals(table.ConnectedObjectType, SqlExpression.Argument(connectedObjectType));
      // Each ID is passed as a separate query argument rather than written into the SQL text.
      query.Where.AddIn(table, table.ConnectedObjectID.ColumnName, connectedObjectIDs.Select(x => SqlExpression.Argument(x)).ToArray());
      // Rows are sorted by address text, so the list is ordered alphabetically rather than by Id.
      query.OrderBy.Add(table.Address);

      // The result wraps a database cursor in a list, so rows are read through the cursor rather
      // than loaded by this method.
      return new DbCursorList<EmailAddressListItemModel>(
        DbManager.CursorManager.CreateCursor(query), 
        true
      );
    }
  }
}
