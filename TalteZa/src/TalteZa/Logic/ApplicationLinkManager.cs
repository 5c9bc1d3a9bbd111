/*
 * Static front for one shared MainApplicationLinkResolver: Resolve returns the action for given
 * link data, and Execute runs it only when one was resolved.
 */
using System;
using Allaren.Utils;

namespace TalteZa.Logic {
  public static class ApplicationLinkManager {
    static MainApplicationLinkResolver s_linkResolver = new MainApplicationLinkResolver();
    public static Action Resolve( object linkData ) {
      return s_linkResolver.Resolve( linkData );
    }
    public static void Execute( object linkData ) {
      Resolve( linkData )?.Invoke();
    }
  }
}
