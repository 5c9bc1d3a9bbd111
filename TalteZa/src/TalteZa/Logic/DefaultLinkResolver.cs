/*
 * Turns link data into a UI action by its type: an object status opens its statuses dialog, a
 * logic entity or a non-empty type-and-id pair opens a card, and strings with an application
 * scheme go through ApplicationLinkManager. Every other input returns null.
 */
using System;
using ELMEVEX.UI;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Modules.ObjectStatuses.ViewModels;
using TalteZa.Modules.Documents.Logic;
using Allaren.Links;
using Allaren.UI;
using System.Diagnostics.Contracts;
using TalteZa.Modules.Chat;

namespace TalteZa.Logic {
  public class DefaultLinkResolver : ILinkResolver {
    UIAction ILinkResolver.Resolve( object linkData ) => Resolve( linkData );
    public Action Resolve( object linkData ) {
      if ( linkData is ObjectStatus ) {
        var status = (ObjectStatus)linkData;
        return () => VendoUIManager.ShowDialog( new ObjectStatusesVM( status.ObjectDataType, status.ObjectId ) );
      }

      if ( linkData is ILogicEntity ) {
        var entity = (ILogicEntity)linkData;
        return () => CardManager.ShowCard( entity );
      }
      if ( linkData is EntityTypeAndId ) {
        var id = (EntityTypeAndId)linkData;
        // An empty id gives no action rather than a card.
        if ( id.IsEmpty ) {
          return null;
        }
        return () => CardManager.ShowCard( id );
      }
      if ( linkData is string ) {
        var url = (string)linkData;
        // Email and clipboard strings still resolve to an action, but that action throws
        // NotSupportedException when invoked, not here.
        if ( url.IsValidEmailAddress() ) {
          return () => { throw new NotSupportedException(); };
        } else if ( url.StartsWith( "clipboard:", StringComparison.CurrentCultureIgnoreCase ) ) {
          return () => { throw new NotSupportedException(); };
        } else if ( url.StartsWith( "ivendo:\\" ) || url.StartsWith( "talteza://" ) || url.StartsWith( "vendo://" ) ) {
          // A null from ApplicationLinkManager is passed on as null, so no action is returned.
          var action = ApplicationLinkManager.Resolve( url );
          if ( action == null ) {
            return null;
          }
          return () => action();
        }
        else if ( !url.StartsWith( "http:\\" ) && !url.StartsWith( "https:\\" ) && !url.StartsWith( "http://" ) && !url.StartsWith( "https://" ) && !url.StartsWith( "www." ) ) {
          url = "www." + url;
        }
        // Strings reaching this point, web addresses included, resolve to null.
        return null;
      }
      return null;
    }
  }
}
